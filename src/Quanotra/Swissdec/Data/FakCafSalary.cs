/*
 * Wraps an XML salary element for the FakCaf domain. The InstitutionSalary base does the reading,
 * so this class only fixes the domain id and the single root tag it accepts.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class FakCafSalary
        : InstitutionSalary, IInsuranceSalary
    {
        public FakCafSalary(XElement element)
            : base(element)
        {
        }

        public FakCafSalary(XElement element, ElmVersion version)
            : base(element, version)
        {
        }

        public override DomainId DomainId => DomainId.FakCaf;


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.FakCafSalary;
            }
        }
    }
}
