/*
 * Builds or parses the request that fetches the result of a salary declaration. Every building
 * constructor ends in one constructor that fixes the root tag, while parsed documents are checked
 * against the same tag.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class GetResultFromDeclareSalaryRequest : GetResultRequest
	{
		/// <summary>
		/// Copies context and domain from another result request, so a repeated poll targets the
		/// same domain.
		/// </summary>
		public GetResultFromDeclareSalaryRequest(GetResultRequest sibling)
			: this(sibling.RequestContext, sibling.Domain)
		{
		}

		/// <summary>
		/// Takes only the context from the given request; the domain comes from the caller.
		/// </summary>
		public GetResultFromDeclareSalaryRequest(ServiceRequest request, DomainIdentification domain)
			: this(request.RequestContext, domain)
		{
		}

		/// <summary>
		/// All building constructors end here: the context is passed through Clone and the root tag
		/// is fixed to GetResultFromDeclareSalary.
		/// </summary>
		public GetResultFromDeclareSalaryRequest(RequestContext requestContext, DomainIdentification domain)
			: base(requestContext.Clone(), domain, SdstTag.GetResultFromDeclareSalary)
		{
		}

		public GetResultFromDeclareSalaryRequest(XDocument document)
			: base(document)
		{
		}

		public GetResultFromDeclareSalaryRequest(XDocument document, ElmVersion version)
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
				yield return SdstTag.GetResultFromDeclareSalary;
			}
		}
	}
}
