/*
 * Represents a salary declaration request message, built either from a request context that stamps
 * it with the DeclareSalaryRequest root tag or from an existing XML document with an optional ELM
 * version, and passes an optional receiver filter on to SendRequest.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Quanotra.Swissdec.Data.SdstTags;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Class for the text of a "DeclareSalaryRequest" object.
	/// </summary>
	public class DeclareSalaryRequest : SendRequest
	{
		public DeclareSalaryRequest(RequestContext requestContext, System.Func<IReceiverReference, bool> filter = null)
			: base(requestContext, SdstTagsHelper.DeclareSalaryRequest, filter)
		{
		}
		public DeclareSalaryRequest(XDocument document, System.Func<IReceiverReference, bool> filter = null)
			: base(document, filter)
		{
		}
		public DeclareSalaryRequest(XDocument document, ElmVersion version, System.Func<IReceiverReference, bool> filter = null)
			: base(document, version, filter)
		{
		}

		/// <summary>
		/// Declares DeclareSalaryRequest as the only root tag this message accepts.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTagsHelper.DeclareSalaryRequest;
			}
		}
	}
}
