/*
 * Exposes a tax-at-source salary group as an enumerable of salaries, one TaxAtSourceSalary wrapper
 * per matching child element, with TaxAtSourceSalary as its only allowed root tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourceSalaryGroup : CustomerSalaryGroup, IInstitutionSalaryGroup
	{
		public TaxAtSourceSalaryGroup(XElement element)
			: base(element)
		{ }

		public TaxAtSourceSalaryGroup(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public override DomainId DomainId
		{
			get { return DomainId.TaxAtSource; }
		}
		
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.TaxAtSourceSalary;
			}
		}

		protected override IEnumerable<ISalary> Salaries
		{
			get
			{
				// Deferred, so each enumeration creates fresh wrappers over the current children.
				return Elements(SdTag.TaxAtSourceSalary).Select(e => new TaxAtSourceSalary(e, Version));
			}
		}
	}
}
