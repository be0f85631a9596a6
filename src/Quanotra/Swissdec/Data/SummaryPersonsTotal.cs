using System.Xml.Linq;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
	#region SummaryPersonsTotal Class
	/// <summary>XJD "MeldPersonenTotal" 2014-01-08:&lt;p/&gt;Describes a total for persons.</summary>
	public class SummaryPersonsTotal : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public SummaryPersonsTotal(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public SummaryPersonsTotal(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// An explicit int cast, which throws when the element is missing or not an integer.
		/// </summary>
		public int Total
		{
			get
			{
				return (int)Element(SdTag.Total);
			}
		}


		public int DetailsAvailable
		{
			get
			{
				return (int)Element(SdTag.DetailsAvailable);
			}
		}


		/// <summary>
		/// One class covers all three person groups, so any of these tags may be the root.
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
	}
	#endregion
}
