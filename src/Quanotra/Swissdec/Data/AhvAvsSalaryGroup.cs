/*
 * Exposes an AHV/AVS salary group as an enumerable of salaries, one AhvAvsSalary wrapper per
 * matching child element. AhvAvs is its only allowed root tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class AhvAvsSalaryGroup : CustomerSalaryGroup, IInsuranceSalaryGroup
	{
		public AhvAvsSalaryGroup(XElement element)
			: base(element)
		{ }

		public AhvAvsSalaryGroup(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public override DomainId DomainId
		{
			get { return DomainId.AhvAvs; }
		}

		protected override IEnumerable<ISalary> Salaries
		{
			get
			{
				// Select is deferred, so each enumeration creates fresh wrappers over the current
				// children.
				return Elements(SdTag.AhvAvsSalary).Select(e => new AhvAvsSalary(e, Version));
			}
		}
		
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.AhvAvs;
			}
		}
	}
}
