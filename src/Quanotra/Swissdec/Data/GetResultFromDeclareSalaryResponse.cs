/*
 * Wraps the answer to a declare-salary result request. If the base finds the result still pending,
 * it schedules another declare-salary result request.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
	public class GetResultFromDeclareSalaryResponse : GetResultResponse
	{
		public GetResultFromDeclareSalaryResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}

		public GetResultFromDeclareSalaryResponse(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// The lambda goes through the sibling constructor, so the repeat request keeps the
		/// associated request's context and domain.
		/// </summary>
		public override IEnumerable<ServiceRequestFactory> NextRequestFactories(
			IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
			IEnumerable<ReceiverTransmissionStep> currentSteps)
			=> NextRequestFactories(currentAndPreviousServiceBundles, currentSteps, associatedRequest => new GetResultFromDeclareSalaryRequest(associatedRequest));

		/// <summary>
		/// A document is accepted only with the GetResultFromDeclareSalaryResponse root tag.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.GetResultFromDeclareSalaryResponse;
			}
		}
	}
}
