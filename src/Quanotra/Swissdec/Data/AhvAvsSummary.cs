using System.Collections.Generic;

using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region AhvAvsSummary Class
	/// <summary>
	/// XJD "SdcAhvAvsSummary" 2014-01-08:&lt;p/&gt;Summary for the requested output data.
	/// </summary>
	public class AhvAvsSummary : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public AhvAvsSummary(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public AhvAvsSummary(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// The explicit int cast throws when the count element is missing or does not parse as an
		/// integer.
		/// </summary>
		public int NumberOfPersonTags
		{
			get
			{
				return (int)this.Element(SdTag.NumberOfPersonTags);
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
