/*
 * Reads a declaration category made of an optional entry, any number of mutations and an optional
 * withdrawal. Each of these is a DeclarationCategoryDetailBase subtype with its own ValidAsOf date
 * and its own reason enum. The properties wrap child elements on demand with this object's version
 * and keep no cache, so every read creates new wrapper objects over the same XML.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class DeclarationCategory
        : SwissdecData
    {
        public DeclarationCategory
        (
            XElement element
        )
            : base (element)
        {
        }

        public DeclarationCategory
        (
            XElement element,
            ElmVersion version
        )
            : base (element, version)
        {
        }


        public DeclarationCategoryDetailEntry Entry
        {
            get
            {
                var e = this.Element (SdTag.Entry);
                if (e != null)
                {
                    return new DeclarationCategoryDetailEntry (e, this.Version);
                }
                return null;
            }
        }


        /// <summary>
        /// The Select is lazy. Children are found and wrapped when the sequence is enumerated, and
        /// the sequence is empty when there is no Mutation child.
        /// </summary>
        public IEnumerable<DeclarationCategoryDetailMutation> Mutation
        {
            get
            {
                return this.Elements (SdTag.Mutation)
                           .Select (e => new DeclarationCategoryDetailMutation (e, this.Version));
            }
        }


        public DeclarationCategoryDetailWithdrawal Withdrawal
        {
            get
            {
                var e = this.Element (SdTag.Withdrawal);
                if (e != null)
                {
                    return new DeclarationCategoryDetailWithdrawal (e, this.Version);
                }
                return null;
            }
        }


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.DeclarationCategory; }
        }
    }
}
