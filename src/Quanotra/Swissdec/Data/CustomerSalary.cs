/*
 * Abstract base for salary wrappers. It builds a receiver reference id from two parts that
 * subclasses supply: the domain id and a reference name.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class CustomerSalary
        : SwissdecData, ISalary
    {
        public CustomerSalary(XElement element)
            : base(element)
        {
        }

        public CustomerSalary
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        /// <summary>
        /// Built anew on each read from the subclass values. For example, a BvgLpp institution
        /// salary whose reference name is "X" gives new ReceiverId(BvgLpp, "X").
        /// </summary>
        public ReceiverId ReferenceId => new ReceiverId (this.DomainId, this.ReferenceName);


        public abstract DomainId DomainId
        {
            get;
        }


        protected abstract string ReferenceName
        {
            get;
        }
    }
}
