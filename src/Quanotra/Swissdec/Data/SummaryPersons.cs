using System.Collections.Generic;

using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region SummaryPersons Class
	/// <summary>XJD "MeldPersonen" 2014-01-08:&lt;p/&gt;Contains the person related summary figures.</summary>
	public class SummaryPersons : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public SummaryPersons(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public SummaryPersons(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// Each group is null when its element is absent.
		/// </summary>
		public SummaryPersonsTotal Identified
		{
			get
			{
				XElement e = Element(SdTag.Identified);
				return e == null ? null : new SummaryPersonsTotal(e, Version);
			}
		}


		public SummaryPersonsTotal Unknown
		{
			get
			{
				XElement e = Element(SdTag.Unknown);
				return e == null ? null : new SummaryPersonsTotal(e, Version);
			}
		}


		public SummaryPersonsTotal Missing
		{
			get
			{
				XElement e = Element(SdTag.Missing);
				return e == null ? null : new SummaryPersonsTotal(e, Version);
			}
		}


		/// <summary>
		/// Accepts only the person summary tag as the root element.
		/// </summary>
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Persons;
			}
		}
	}
	#endregion
}
