using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppContributions Class
	/// <summary>XJD "BvgLppContributions" 2014-01-08:&lt;p/&gt;Contains a list of BVG/LPP contributions.</summary>
	public class BvgLppContributions : SwissdecData, IEnumerable<BvgLppContribution>
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppContributions(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppContributions(XElement element, ElmVersion version)
			: base(element, version) { }


		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Contributions;
			}
		}


		private IEnumerable<BvgLppContribution> Contribution
		{
			get
			{
				// Elements with no children are skipped, so an empty contribution element never
				// produces an object whose Kind would be null.
				return this.Elements(SdTag.Contribution).Where(e => e.HasElements).Select(e => new BvgLppContribution(e, this.Version));
			}
		}


		#region IEnumerable<BvgLppContribution> Members
		public IEnumerator<BvgLppContribution> GetEnumerator()
		{
			return this.Contribution.GetEnumerator();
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
