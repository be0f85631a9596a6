/*
 * Builds or parses the status request that polls a contract synchronisation by its job key. All
 * building paths clone the context and fix the GetStatusFromSynchronizeContract tag.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class GetStatusFromSynchronizeContractRequest : GetStatusRequest
	{
		/// <summary>
		/// Takes the job key from the send response and the context from the original request.
		/// </summary>
		public GetStatusFromSynchronizeContractRequest(ServiceRequest request, SendResponse response)
			: this(request.RequestContext, response.JobKey)
		{
		}

		/// <summary>
		/// The context passes through Clone before the base stores it.
		/// </summary>
		public GetStatusFromSynchronizeContractRequest(RequestContext requestContext, string jobKey)
			: base(SdstTag.GetStatusFromSynchronizeContract, requestContext.Clone(), jobKey)
		{
		}

		public GetStatusFromSynchronizeContractRequest(XDocument element)
			: base(element)
		{
		}

		public GetStatusFromSynchronizeContractRequest(XDocument element, ElmVersion version)
			: base(element, version)
		{
		}

		/// <summary>
		/// Parsing rejects any root tag other than GetStatusFromSynchronizeContract.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.GetStatusFromSynchronizeContract;
			}
		}
	}
}
