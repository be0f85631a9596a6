/*
 * Send request for SynchronizeContract, created from a RequestContext or read from a document. The
 * optional filter on receiver references is handed to SendRequest unchanged, and only the
 * SynchronizeContract root tag is accepted.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class SynchronizeContractRequest
		: SendRequest
	{
		public SynchronizeContractRequest(RequestContext requestContext, Func<IReceiverReference, bool> filter = null)
			: base (requestContext, SdstTag.SynchronizeContract, filter)
		{
		}

		public SynchronizeContractRequest(XDocument document, Func<IReceiverReference, bool> filter = null)
			: base (document, filter)
		{
		}

		public SynchronizeContractRequest(XDocument document, ElmVersion version, Func<IReceiverReference, bool> filter = null)
			: base (document, version, filter)
		{
		}


		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.SynchronizeContract;
			}
		}
	}
}
