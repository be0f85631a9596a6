using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region ContributionsStaff Class
	/// <summary>XJD "ContributionsStaff_BvgLpp" 2008-01-21:&lt;p/&gt;Contains the key figures grouped by ID and non ...</summary>
	public class ContributionsStaff : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public ContributionsStaff(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public ContributionsStaff(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// Each group is null when its element is absent, which is not the same as an empty group.
		/// </summary>
		public ContributionsPersons Identified
		{
			get
			{
				XElement e = Element(SdTag.Identified);
				return e == null ? null : new ContributionsPersons(e, Version);
			}
		}


		public ContributionsPersons Unknown
		{
			get
			{
				XElement e = Element(SdTag.Unknown);
				return e == null ? null : new ContributionsPersons(e, Version);
			}
		}


		public ContributionsPersons Missing
		{
			get
			{
				XElement e = Element(SdTag.Missing);
				return e == null ? null : new ContributionsPersons(e, Version);
			}
		}


		/// <summary>
		/// Accepts only the staff tag as the root element.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.Staff;
			}
		}
	}
	#endregion
}
