/*
 * Wraps a TaxAnnuity element as an office salary in the Tax domain. Its reference name is the
 * residence canton of the person that contains the annuity, so the reference id varies by canton.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAnnuity
		: CustomerSalary, IOfficeSalary
	{
		public TaxAnnuity(XElement element)
            : base(element)
		{
		}

		public TaxAnnuity(XElement element, ElmVersion version)
			: base (element, version)
		{
		}


        public override DomainId DomainId => DomainId.Tax;

 
        protected override string ReferenceName => this.ResidenceCanton;


		protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.TaxAnnuity;
            }
        }


		private string ResidenceCanton
		{
			get
			{
				// The person is read from the element two levels above this one. The annuity must
				// therefore sit at that depth inside a person element, and if Root has no parent
				// the second Parent access throws NullReferenceException.
				var person = new Swissdec.Data.Person (this.Root.Parent.Parent, this.Version);
				return person.Particulars.ResidenceCanton;
			}
		}
	}
}
