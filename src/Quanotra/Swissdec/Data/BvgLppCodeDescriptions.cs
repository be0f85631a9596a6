using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppCodeDescriptions Class
	/// <summary>XJD "BvgLppCodeDescriptions" 2014-01-08:&lt;p/&gt;Contains a list of BVG/LPP assurance category codes a...</summary>
	public class BvgLppCodeDescriptions : SwissdecData, IEnumerable<BvgLppCodeDescription>
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppCodeDescriptions(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppCodeDescriptions(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// Unlike most classes in this set, this one validates against an Sdc tag rather than an Sd
		/// tag.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.CodeDescriptions;
			}
		}


		/// <summary>
		/// Evaluated lazily, so each enumeration builds new wrappers that share this instance's
		/// version.
		/// </summary>
		private IEnumerable<BvgLppCodeDescription> CodeDescription
		{
			get
			{
				return this.Elements(SdTag.CodeDescription).Select(e => new BvgLppCodeDescription(e, this.Version));
			}
		}


		#region IEnumerable<BvgLppCodeDescription> Members
		public IEnumerator<BvgLppCodeDescription> GetEnumerator()
		{
			return this.CodeDescription.GetEnumerator();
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
