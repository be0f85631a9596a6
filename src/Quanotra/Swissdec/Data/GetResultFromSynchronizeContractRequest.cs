/*
 * Builds or parses the request that fetches the result of a contract synchronisation. Its chained
 * constructors and tag check have the same shape as the declare-salary result request, with the
 * GetResultFromSynchronizeContract tag used throughout.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class GetResultFromSynchronizeContractRequest : GetResultRequest
	{
		/// <summary>
		/// Reuses the context and domain of an earlier result request, which is how repeated polls
		/// are built.
		/// </summary>
		public GetResultFromSynchronizeContractRequest(GetResultRequest sibling)
			: this(sibling.RequestContext, sibling.Domain)
		{
		}

		/// <summary>
		/// Only the context is taken from the given request; the domain is supplied separately.
		/// </summary>
		public GetResultFromSynchronizeContractRequest(ServiceRequest request, DomainIdentification domain)
			: this(request.RequestContext, domain)
		{
		}

		/// <summary>
		/// Every building constructor passes through here, calling Clone on the context and fixing
		/// the root tag.
		/// </summary>
		public GetResultFromSynchronizeContractRequest(RequestContext requestContext, DomainIdentification domain)
			: base(requestContext.Clone(), domain, SdstTag.GetResultFromSynchronizeContract)
		{
		}

		public GetResultFromSynchronizeContractRequest(XDocument document)
			: base(document)
		{
		}

		public GetResultFromSynchronizeContractRequest(XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// Parsing accepts only the GetResultFromSynchronizeContract root tag.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.GetResultFromSynchronizeContract;
			}
		}
	}
}
