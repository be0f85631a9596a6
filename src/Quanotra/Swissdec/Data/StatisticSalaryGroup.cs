/*
 * Exposes a statistic salary group as an enumerable of salaries, one StatisticSalary wrapper per
 * matching child element, with StatisticSalary as its only allowed root tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class StatisticSalaryGroup : CustomerSalaryGroup, IOfficeSalaryGroup
	{
		public StatisticSalaryGroup(XElement element)
			: base(element)
		{ }

		public StatisticSalaryGroup(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public override DomainId DomainId
		{
			get { return DomainId.Statistic; }
		}
		
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.StatisticSalary;
			}
		}

		protected override IEnumerable<ISalary> Salaries
		{
			get
			{
				// Deferred, so each enumeration creates fresh wrappers over the current children.
				return Elements(SdTag.StatisticSalary).Select(e => new StatisticSalary(e, Version));
			}
		}
	}
}
