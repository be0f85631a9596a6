/*
 * Wraps a BvgLppPeriodSalary element as an institution salary. It has the same BvgLpp domain id as
 * BvgLppSalary and differs from it only in the root tag it accepts.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class BvgLppPeriodSalary
        : InstitutionSalary, IInsuranceSalary
    {
        public BvgLppPeriodSalary(XElement element)
            : base(element)
        {
        }

        public BvgLppPeriodSalary
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        public override DomainId DomainId => DomainId.BvgLpp;


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.BvgLppPeriodSalary;
            }
        }
    }
}
