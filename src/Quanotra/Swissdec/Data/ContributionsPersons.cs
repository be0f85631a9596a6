using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region ContributionsPersons Class
	/// <summary>XJD "MeldPersonen_BvgLpp" 2014-01-08:&lt;p/&gt;Contains a list of BVG/LPP key figures for persons.</summary>
	public class ContributionsPersons : SwissdecData, IEnumerable<ContributionsPerson>
	{
		/// <param name="element">The XML representation of this instance.</param>
		public ContributionsPersons(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public ContributionsPersons(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// One class serves all three staff groups, so any of these tags may be the root.
		/// </summary>
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Identified;
				yield return SdTag.Unknown;
				yield return SdTag.Missing;
			}
		}


		private IEnumerable<ContributionsPerson> Person
		{
			get
			{
				// Lazy, and evaluated again on every enumeration.
				return from e in this.Elements(SdTag.Person) select new ContributionsPerson(e, Version);
			}
		}


		#region IEnumerable<ContributionsPerson> Members
		public IEnumerator<ContributionsPerson> GetEnumerator()
		{
			return this.Person.GetEnumerator();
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
