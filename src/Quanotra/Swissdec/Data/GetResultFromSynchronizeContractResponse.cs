/*
 * Wraps the answer to a contract-synchronisation result request. If the base decides the result is
 * not yet final, it schedules a repeat of the same request kind.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
	public class GetResultFromSynchronizeContractResponse : GetResultResponse
	{
		public GetResultFromSynchronizeContractResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}

		public GetResultFromSynchronizeContractResponse(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// The repeat request is built through the sibling constructor, so it reuses the associated
		/// request's context and domain.
		/// </summary>
		public override IEnumerable<ServiceRequestFactory> NextRequestFactories(
			IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
			IEnumerable<ReceiverTransmissionStep> currentSteps)
			=> NextRequestFactories(currentAndPreviousServiceBundles, currentSteps, associatedRequest => new GetResultFromSynchronizeContractRequest(associatedRequest));

		/// <summary>
		/// A document is accepted only with this response root tag.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.GetResultFromSynchronizeContractResponse;
			}
		}
	}
}
