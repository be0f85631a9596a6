/*
 * Holds the ValidAsOf date that the entry, mutation and withdrawal details of a declaration
 * category have in common. The subclasses add a typed Reason and their root tag.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class DeclarationCategoryDetailBase
        : SwissdecData
    {
        public DeclarationCategoryDetailBase(XElement element)
            : base(element)
        {
        }

        public DeclarationCategoryDetailBase
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        /// <summary>
        /// The cast throws when ValidAsOf is missing, so a detail without that date cannot report
        /// one.
        /// </summary>
        public DateTime ValidAsOf => (DateTime)this.Element (SdTag.ValidAsOf);
    }
}
