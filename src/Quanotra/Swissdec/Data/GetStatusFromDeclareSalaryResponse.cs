/*
 * Wraps the status answer for a salary declaration. It tells the base how to build both kinds of
 * follow-up: another status poll or a declare-salary result request.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
	public class GetStatusFromDeclareSalaryResponse : GetStatusResponse
	{
		public GetStatusFromDeclareSalaryResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}

		public GetStatusFromDeclareSalaryResponse(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// Status follow-ups reuse the context and job key, while result follow-ups are built from
		/// the send request and domain; the base decides which of the two is used.
		/// </summary>
		public override IEnumerable<ServiceRequestFactory> NextRequestFactories(
			IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
			IEnumerable<ReceiverTransmissionStep> currentSteps)
			=> NextRequestFactories(
				currentAndPreviousServiceBundles,
				currentSteps,
				(requestContext, jobKey) => new GetStatusFromDeclareSalaryRequest(requestContext, jobKey),
				(sendRequest, domain) => new GetResultFromDeclareSalaryRequest(sendRequest, domain));

		/// <summary>
		/// A document is accepted only with this root tag.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.GetStatusFromDeclareSalaryResponse;
			}
		}
	}
}
