using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppSummaryContributions Class
	/// <summary>XJD "BvgLppSummaryContributions" 2014-01-08:&lt;p/&gt;Contains a summary for the BVG/LPP contributions.</summary>
	public class BvgLppSummaryContributions : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppSummaryContributions(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppSummaryContributions(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// Each total uses an explicit int cast, which throws when its element is missing or does
		/// not parse.
		/// </summary>
		public int Identical
		{
			get
			{
				return (int)this.Element(SdTag.Identical);
			}
		}


		public int ManualMutationRequiredFrom
		{
			get
			{
				return (int)this.Element(SdTag.ManualMutationRequiredFrom);
			}
		}


		public int AutomaticMutationPossibleFrom
		{
			get
			{
				return (int)this.Element(SdTag.AutomaticMutationPossibleFrom);
			}
		}


		public int AutomaticMutationProcessedFrom
		{
			get
			{
				return (int)this.Element(SdTag.AutomaticMutationProcessedFrom);
			}
		}


		public int MappedFrom
		{
			get
			{
				return (int)this.Element(SdTag.MappedFrom);
			}
		}


		/// <summary>
		/// The Unknown and Missing tags are shared with the staff groups; here they hold counts.
		/// </summary>
		public int Unknown
		{
			get
			{
				return (int)this.Element(SdTag.Unknown);
			}
		}


		public int Missing
		{
			get
			{
				return (int)this.Element(SdTag.Missing);
			}
		}


		/// <summary>
		/// Accepts only the contribution totals tag as the root element.
		/// </summary>
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.ContributionsBvgLppCode;
			}
		}
	}
	#endregion
}
