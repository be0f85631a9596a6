/*
 * Exposes a KTG/AMC salary group as an enumerable of salaries, one KtgAmcSalary wrapper per
 * matching child element, with KtgAmcSalary as its only allowed root tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class KtgAmcSalaryGroup : CustomerSalaryGroup, IInsuranceSalaryGroup
	{
		public KtgAmcSalaryGroup(XElement element)
			: base(element)
		{ }

		public KtgAmcSalaryGroup(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public override DomainId DomainId
		{
			get { return DomainId.KtgAmc; }
		}

		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.KtgAmcSalary;
			}
		}

		protected override IEnumerable<ISalary> Salaries
		{
			get
			{
				// Deferred: each enumeration wraps the current children anew.
				return Elements(SdTag.KtgAmcSalary).Select(e => new KtgAmcSalary(e, Version));
			}
		}
	}
}
