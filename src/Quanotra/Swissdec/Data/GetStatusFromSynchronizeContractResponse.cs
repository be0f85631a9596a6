/*
 * Wraps the status answer for a contract synchronisation. It supplies the base with factories for
 * another status poll and for the synchronize-contract result request; the base picks which one to
 * use.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
	public class GetStatusFromSynchronizeContractResponse : GetStatusResponse
	{
		public GetStatusFromSynchronizeContractResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}

		public GetStatusFromSynchronizeContractResponse(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// A status follow-up keeps the context and job key, while a result follow-up uses the send
		/// request and domain. This keeps the whole exchange tied to one job.
		/// </summary>
		public override IEnumerable<ServiceRequestFactory> NextRequestFactories(
			IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
			IEnumerable<ReceiverTransmissionStep> currentSteps)
			=> NextRequestFactories(
				currentAndPreviousServiceBundles,
				currentSteps,
				(requestContext, jobKey) => new GetStatusFromSynchronizeContractRequest(requestContext, jobKey),
				(sendRequest, domain) => new GetResultFromSynchronizeContractRequest(sendRequest, domain));

		/// <summary>
		/// A document is accepted only with the GetStatusFromSynchronizeContractResponse root tag.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.GetStatusFromSynchronizeContractResponse;
			}
		}
	}
}
