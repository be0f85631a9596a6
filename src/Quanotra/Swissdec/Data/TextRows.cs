/*
 * A Rows variant that accepts only a Text root element; it adds nothing else, and its rows are
 * enumerated by the base class.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region TextRows Class
	/// <summary>XJD "SdRows" 2008-01-21:&lt;p/&gt;Contains a set of text rows.</summary>
	public class TextRows : Rows
	{
		public TextRows(XElement element)
			: base(element) { }


		public TextRows(XElement element, ElmVersion version)
			: base(element, version) { }


		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Text;
			}
		}
	}
	#endregion
}
