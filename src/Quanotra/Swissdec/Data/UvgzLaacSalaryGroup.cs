/*
 * Exposes a UVGZ/LAAC salary group as an enumerable of salaries, one UvgzLaacSalary wrapper per
 * matching child element, with UvgzLaacSalary as its only allowed root tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class UvgzLaacSalaryGroup : CustomerSalaryGroup, IInsuranceSalaryGroup
	{
		public UvgzLaacSalaryGroup(XElement element)
			: base(element)
		{ }

		public UvgzLaacSalaryGroup(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public override DomainId DomainId
		{
			get { return DomainId.UvgzLaac; }
		}
		
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.UvgzLaacSalary;
			}
		}

		protected override IEnumerable<ISalary> Salaries
		{
			get
			{
				// Deferred, so each enumeration creates fresh wrappers over the current children.
				return Elements(SdTag.UvgzLaacSalary).Select(e => new UvgzLaacSalary(e, Version));
			}
		}
	}
}
