/*
 * Wraps an XML salary element for the AhvAvs domain. The InstitutionSalary base does all the
 * reading, so this class only fixes the domain id and the one root tag that AllowedSdRootTags
 * accepts.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class AhvAvsSalary
        : InstitutionSalary, IInsuranceSalary
    {
        public AhvAvsSalary(XElement element)
            : base(element)
        {
        }

        public AhvAvsSalary(XElement element, ElmVersion version)
            : base(element, version)
        {
        }


        public override DomainId DomainId => DomainId.AhvAvs;


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.AhvAvsSalary;
            }
        }
    }
}
