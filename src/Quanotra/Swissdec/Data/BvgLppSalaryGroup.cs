/*
 * Reads a BVG/LPP salary group whose salaries come from BvgLppSalary children and, from V4 on,
 * also from BvgLppPeriodSalary children. Enumeration yields all regular salaries first, then the
 * period salaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class BvgLppSalaryGroup : CustomerSalaryGroup, IInsuranceSalaryGroup
	{
		public BvgLppSalaryGroup(XElement element)
			: base(element)
		{ }

		public BvgLppSalaryGroup(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public IEnumerable<BvgLppSalary> BvgLppSalary
		{
			get
			{
				return Elements(SdTag.BvgLppSalary).Select(e => new BvgLppSalary(e, Version));
			}
		}

		public IEnumerable<BvgLppPeriodSalary> BvgLppPeriodSalary
		{
			get
			{
				return Elements(SdTag.BvgLppPeriodSalary).Select(e => new BvgLppPeriodSalary(e, Version));
			}
		}

		public override DomainId DomainId
		{
			get { return DomainId.BvgLpp; }
		}
		
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.BvgLppSalary;
			}
		}

		/// <summary>
		/// Below V4 the period salary tag is not part of the child order.
		/// </summary>
		protected override IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.BvgLppSalary;
				if (Version >= ElmVersion.V4)
				{
					yield return SdTag.BvgLppPeriodSalary;
				}
			}
		}

		protected override IEnumerable<ISalary> Salaries
		{
			get
			{
				// Example: at V4, two salaries and one period salary enumerate as three items;
				// below V4, period children are skipped even if present.
				var salaries = BvgLppSalary.AsEnumerable<ISalary>();
				if (Version >= ElmVersion.V4)
				{
					return salaries.Concat(BvgLppPeriodSalary);
				}
				else
				{
					return salaries;
				}
			}
		}
	}
}
