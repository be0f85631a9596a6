/*
 * Base for salaries addressed to an institution. The reference name comes from the element's
 * InstitutionIdRef attribute and, together with the subclass's domain id, forms the ReferenceId
 * that CustomerSalary exposes.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class InstitutionSalary
        : CustomerSalary, IInstitutionSalary
    {
        public InstitutionSalary(XElement element)
            : base(element)
        {
        }

        public InstitutionSalary
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        public override void AssertValid()
        {
        }


        protected override string ReferenceName => this.InstitutionIdRef;


        /// <summary>
        /// Casting a missing attribute to string gives null, so the reference name, and with it the
        /// ReferenceId's name part, is then null.
        /// </summary>
        private string InstitutionIdRef => (string)this.Attribute (SdAttribute.InstitutionIdRef);
    }
}
