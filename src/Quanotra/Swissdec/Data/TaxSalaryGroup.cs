/*
 * Reads a tax salary group that holds TaxSalary and TaxAnnuity children. Enumeration yields every
 * salary first, then every annuity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxSalaryGroup : CustomerSalaryGroup, IOfficeSalaryGroup
	{
		public TaxSalaryGroup(XElement element)
			: base(element)
		{ }

		public TaxSalaryGroup(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public IEnumerable<TaxAnnuity> TaxAnnuity
		{
			get
			{
				return Elements(SdTag.TaxAnnuity).Select(e => new TaxAnnuity(e, Version));
			}
		}

		public IEnumerable<TaxSalary> TaxSalary
		{
			get
			{
				return Elements(SdTag.TaxSalary).Select(e => new TaxSalary(e, Version));
			}
		}

		public override DomainId DomainId
		{
			get { return DomainId.Tax; }
		}
		
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.TaxSalary;
			}
		}

		protected override IEnumerable<ISalary> Salaries
		{
			get
			{
				// Example: two salaries and one annuity enumerate as salary, salary, annuity; the
				// generic argument lets the annuities join the ISalary sequence.
				return TaxSalary.Concat<ISalary>(TaxAnnuity);
			}
		}
	}
}
