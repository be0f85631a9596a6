/*
 * Two Rows types that differ from their base only in the root tag they accept, one for an ending
 * salutation and one for a link. Their rows are enumerated by the base class.
 */
using System.Collections.Generic;

using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region EndingSalutationRows Class
	/// <summary>XJD "SdRows" 2008-01-21:&lt;p/&gt;Contains a set of text rows.</summary>
	public class EndingSalutationRows : Rows
	{
		public EndingSalutationRows(XElement element)
			: base(element) { }


		public EndingSalutationRows(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// Narrows the five tags that Rows accepts down to EndingSalutation alone.
		/// </summary>
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.EndingSalutation;
			}
		}
	}
	#endregion


	#region LinkRows Class
	/// <summary>XJD "SdRows" 2008-01-21:&lt;p/&gt;Contains a set of text rows.</summary>
	public class LinkRows : Rows
	{
		public LinkRows(XElement element)
			: base(element) { }


		public LinkRows(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// Narrows the accepted root tag to Link alone.
		/// </summary>
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Link;
			}
		}
	}
	#endregion
}
