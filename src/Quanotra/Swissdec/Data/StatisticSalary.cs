/*
 * Wraps a StatisticSalary element as an office salary in the Statistic domain. Its reference name
 * is fixed and is not read from the element, so the reference id does not depend on the element.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class StatisticSalary
		: CustomerSalary, IOfficeSalary
	{
		public StatisticSalary(XElement element)
            : base(element)
		{
		}

		public StatisticSalary(XElement element, ElmVersion version)
			: base (element, version)
		{
		}


        public override DomainId DomainId => DomainId.Statistic;


		protected override string ReferenceName => string.Empty;


		protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.StatisticSalary;
            }
        }
	}
}
