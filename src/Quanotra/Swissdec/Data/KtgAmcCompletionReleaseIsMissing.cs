/*
 * Typed KtgAmc wrapper for a CompletionReleaseIsMissing status element. It adds no data of its
 * own, narrows the accepted root to that one tag, and takes Institution from the KtgAmc base.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class KtgAmcCompletionReleaseIsMissing : KtgAmcMinimalResultStatus, ICompletionReleaseIsMissing
	{
		public KtgAmcCompletionReleaseIsMissing(XElement element) : base(element)
		{
		}

		public KtgAmcCompletionReleaseIsMissing(XElement element, ElmVersion version) : base(element, version)
		{
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.CompletionReleaseIsMissing; } }
	}
}
