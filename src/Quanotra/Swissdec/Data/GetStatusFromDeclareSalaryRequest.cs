/*
 * Builds or parses the status request that polls a salary declaration by its job key. All building
 * paths clone the context and fix the GetStatusFromDeclareSalary tag.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class GetStatusFromDeclareSalaryRequest : GetStatusRequest
	{
		/// <summary>
		/// The job key comes from the send response, which ties the poll to that transmission.
		/// </summary>
		public GetStatusFromDeclareSalaryRequest(ServiceRequest request, SendResponse response)
			: this(request.RequestContext, response.JobKey)
		{
		}

		/// <summary>
		/// The context is passed through Clone before the base writes it.
		/// </summary>
		public GetStatusFromDeclareSalaryRequest(RequestContext requestContext, string jobKey)
			: base(SdstTag.GetStatusFromDeclareSalary, requestContext.Clone(), jobKey)
		{
		}

		public GetStatusFromDeclareSalaryRequest(XDocument document)
			: base(document)
		{
		}

		public GetStatusFromDeclareSalaryRequest(XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// Parsing accepts only this root tag.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.GetStatusFromDeclareSalary;
			}
		}
	}
}
