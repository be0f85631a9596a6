/*
 * Wraps a tax-at-source Summary element and exposes its count of tax-at-source salary tags.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourceSummary : SwissdecData
	{
		public TaxAtSourceSummary(XElement element) : base(element)
		{
		}

		public TaxAtSourceSummary(XElement element, ElmVersion version) : base(element, version)
		{
		}

		/// <summary>
		/// The int cast throws when the element is absent or its text is not an integer.
		/// </summary>
		public int NumberOfTaxAtSourceSalaryTags => (int)Element(SdTag.NumberOfTaxAtSourceSalaryTags);

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.Summary; } }
	}
}
