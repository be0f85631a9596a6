using System.Collections.Generic;

using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppCompletionReleaseIsMissing Class
	/// <summary>XJD "CompletionReleaseIsMissing" 2014-01-08:&lt;p/&gt;Contains information about the presence of an incomplete request.</summary>
	public class BvgLppCompletionReleaseIsMissing : BvgLppMinimalResultStatus, ICompletionReleaseIsMissing
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppCompletionReleaseIsMissing(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppCompletionReleaseIsMissing(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// Narrows the base status tags to the completion-release-missing tag only.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.CompletionReleaseIsMissing;
			}
		}
	}
	#endregion
}
