/*
 * Exposes a FAK/CAF salary group as an enumerable of salaries, one FakCafSalary wrapper per
 * matching child element, with FakCafSalary as its only allowed root tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class FakCafSalaryGroup : CustomerSalaryGroup, IInsuranceSalaryGroup
	{
		public FakCafSalaryGroup(XElement element)
			: base(element)
		{ }

		public FakCafSalaryGroup(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public override DomainId DomainId
		{
			get { return DomainId.FakCaf; }
		}

		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.FakCafSalary;
			}
		}

		protected override IEnumerable<ISalary> Salaries
		{
			get
			{
				// Deferred: each enumeration wraps the current children anew.
				return Elements(SdTag.FakCafSalary).Select(e => new FakCafSalary(e, Version));
			}
		}
	}
}
