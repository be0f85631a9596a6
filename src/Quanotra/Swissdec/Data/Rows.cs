/*
 * A block of text made of Row children, enumerated as strings in document order. This base accepts
 * any of five block tags, and its subclasses narrow that set to one tag each.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region Rows Class
	/// <summary>XJD "SdRows" 2008-01-21:&lt;p/&gt;Contains a set of text rows.</summary>
	public class Rows : SwissdecData, IEnumerable<string>
	{
		public Rows(XElement element)
			: base(element) { }

		public Rows(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// A plain Rows can wrap any of these five blocks.
		/// </summary>
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Company;
				yield return SdTag.CompensationOffice;
				yield return SdTag.EndingSalutation;
				yield return SdTag.Link;
				yield return SdTag.Text;
			}
		}


		private IEnumerable<string> Row
		{
			get
			{
				// The query is lazy and runs again on each enumeration. A Row with nested elements
				// yields their concatenated text, and an empty Row yields an empty string.
				return from e in this.Elements(SdTag.Row) select (string)e;
			}
		}


		#region IEnumerable<string> Members
		public IEnumerator<string> GetEnumerator()
		{
			return this.Row.GetEnumerator();
		}
		#endregion


		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion
	}
	#endregion
}
