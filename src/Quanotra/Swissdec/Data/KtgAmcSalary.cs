/*
 * Wraps an XML salary element for the KtgAmc domain. InstitutionSalary reads the institution
 * reference, so this class only fixes the domain id and the accepted root tag.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class KtgAmcSalary
        : InstitutionSalary, IInsuranceSalary
    {
        public KtgAmcSalary(XElement element)
            : base(element)
        {
        }

        public KtgAmcSalary(XElement element, ElmVersion version)
            : base(element, version)
        {
        }


        public override DomainId DomainId => DomainId.KtgAmc;


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.KtgAmcSalary;
            }
        }
    }
}
