using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppCodeDescription Class
	/// <summary>XJD "BvgLppCodeDescription" 2014-01-08:&lt;p/&gt;Contains a BVG/LPP assurance category code and its description.</summary>
	public class BvgLppCodeDescription : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppCodeDescription(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppCodeDescription(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// A string cast gives null when the element is absent and never throws.
		/// </summary>
		public string Code
		{
			get
			{
				return (string)this.Element(SdTag.BvgLppCode);
			}
		}


		public string Description
		{
			get
			{
				return (string)this.Element(SdTag.Description);
			}
		}


		/// <summary>
		/// Accepts only the single code-description tag as the root element.
		/// </summary>
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.CodeDescription;
			}
		}
	}
	#endregion
}
