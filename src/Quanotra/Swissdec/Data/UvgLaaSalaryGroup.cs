/*
 * Exposes a UVG/LAA salary group as an enumerable of salaries, one UvgLaaSalary wrapper per
 * matching child element, with UvgLaaSalary as its only allowed root tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class UvgLaaSalaryGroup : CustomerSalaryGroup, IInsuranceSalaryGroup
	{
		public UvgLaaSalaryGroup(XElement element)
			: base(element)
		{ }

		public UvgLaaSalaryGroup(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public override DomainId DomainId
		{
			get { return DomainId.UvgLaa; }
		}
		
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.UvgLaaSalary;
			}
		}

		protected override IEnumerable<ISalary> Salaries
		{
			get
			{
				// Deferred, so each enumeration creates fresh wrappers over the current children.
				return Elements(SdTag.UvgLaaSalary).Select(e => new UvgLaaSalary(e, Version));
			}
		}
	}
}
