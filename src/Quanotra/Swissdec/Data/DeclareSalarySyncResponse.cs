/*
 * Models the synchronous answer to a salary declaration, reusing the status-response machinery of
 * its base. When asked for follow-up requests, it only supplies a way to build a result request
 * for the declare-salary flow.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
	public class DeclareSalarySyncResponse : GetStatusResponse
	{
		public DeclareSalarySyncResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}

		public DeclareSalarySyncResponse(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// The status-request factory throws InvalidOperationException, so any base path that tries
		/// to build a status follow-up from this response fails. Result follow-ups become
		/// GetResultFromDeclareSalaryRequest built from the send request and domain.
		/// </summary>
		public override IEnumerable<ServiceRequestFactory> NextRequestFactories(
			IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
			IEnumerable<ReceiverTransmissionStep> currentSteps)
			=> NextRequestFactories(
				currentAndPreviousServiceBundles,
				currentSteps,
				(requestContext, jobKey) => throw new InvalidOperationException(),
				(sendRequest, domain) => new GetResultFromDeclareSalaryRequest(sendRequest, domain));

		/// <summary>
		/// A document is accepted only with the DeclareSalarySyncResponse root tag.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.DeclareSalarySyncResponse;
			}
		}
	}
}
