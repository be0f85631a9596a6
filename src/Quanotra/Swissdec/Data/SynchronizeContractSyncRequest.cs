/*
 * Send request for SynchronizeContractSync, created from a RequestContext or read from a document.
 * The optional receiver filter goes to SendRequest unchanged, and only the SynchronizeContractSync
 * root tag is accepted.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class SynchronizeContractSyncRequest
		: SendRequest
	{
		public SynchronizeContractSyncRequest(RequestContext requestContext, Func<IReceiverReference, bool> filter = null)
			: base (requestContext, SdstTag.SynchronizeContractSync, filter)
		{
		}

		public SynchronizeContractSyncRequest(XDocument document, Func<IReceiverReference, bool> filter = null)
			: base (document, filter)
		{
		}

		public SynchronizeContractSyncRequest(XDocument document, ElmVersion version, Func<IReceiverReference, bool> filter = null)
			: base (document, version, filter)
		{
		}


		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.SynchronizeContractSync;
			}
		}
	}
}
