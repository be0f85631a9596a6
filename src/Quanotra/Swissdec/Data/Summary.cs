using System.Collections.Generic;

using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region Summary Class
	/// <summary>XJD "Summary" 2014-01-08:&lt;p/&gt;Summary for the requested data.</summary>
	public class Summary : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public Summary(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public Summary(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// Both parts are null when their elements are absent.
		/// </summary>
		public SummaryPersons Persons
		{
			get
			{
				XElement e = Element(SdTag.Persons);
				return e == null ? null : new SummaryPersons(e, Version);
			}
		}


		public BvgLppSummaryContributions ContributionsBvgLppCode
		{
			get
			{
				XElement e = Element(SdTag.ContributionsBvgLppCode);
				return e == null ? null : new BvgLppSummaryContributions(e, Version);
			}
		}


		/// <summary>
		/// Accepts only the summary tag as the root element.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.Summary;
			}
		}
	}
	#endregion
}
