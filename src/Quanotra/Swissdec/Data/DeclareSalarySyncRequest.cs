/*
 * Represents a synchronous salary declaration request, built from a request context or parsed from
 * an XML document with an optional ELM version and receiver filter, and accepting only the
 * DeclareSalarySyncRequest root tag.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Quanotra.Swissdec.Data.SdstTags;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Class for the text of a "DeclareSalarySyncRequest" object.
	/// </summary>
	public class DeclareSalarySyncRequest : SendRequest
	{
		#region Constructors

		public DeclareSalarySyncRequest(RequestContext requestContext, Func<IReceiverReference, bool> filter = null)
			: base(requestContext, SdstTagsHelper.DeclareSalarySyncRequest, filter)
		{
		}

		/// <summary>
		/// Lets a subclass stamp a different root tag; the allowed-tag list below still names only
		/// DeclareSalarySyncRequest unless the subclass overrides that as well.
		/// </summary>
		protected DeclareSalarySyncRequest(RequestContext requestContext, SdstTag tag, Func<IReceiverReference, bool> filter = null)
			: base(requestContext, tag, filter)
		{
		}

		#endregion


		public DeclareSalarySyncRequest(XDocument document, Func<IReceiverReference, bool> filter = null)
			: base(document, filter)
		{
		}
		public DeclareSalarySyncRequest(XDocument document, ElmVersion version, Func<IReceiverReference, bool> filter = null)
			: base(document, version, filter)
		{
		}

		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTagsHelper.DeclareSalarySyncRequest;
			}
		}
	}
}
