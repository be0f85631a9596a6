/*
 * Wraps the response to a salary declaration and tells the transmission flow what to send next,
 * which is status queries tied to the declaration's job key. It accepts only the
 * DeclareSalaryResponse root tag.
 */
using System.Collections.Generic;
using Quanotra.Swissdec.Data.SdstTags;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Class for the text of the "DeclareSalaryResponse" object.
	/// </summary>
	public class DeclareSalaryResponse : SendResponse
	{
		public DeclareSalaryResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}

		public DeclareSalaryResponse(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		public override IEnumerable<ServiceRequestFactory> NextRequestFactories(
			IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
			IEnumerable<ReceiverTransmissionStep> currentSteps)
		{
			// Hands the inherited factory logic a builder that creates a
			// GetStatusFromDeclareSalaryRequest from the request context and job key.
			return this.NextRequestFactories(
				currentAndPreviousServiceBundles,
				currentSteps,
				(requestContext, jobKey) => new GetStatusFromDeclareSalaryRequest(requestContext, jobKey)
				);
		}

		protected override System.Collections.Generic.IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTagsHelper.DeclareSalaryResponse;
			}
		}
	}
}
