/*
 * Withdrawal detail of a declaration category. It reads its Reason into the
 * DeclarationCategoryReasonWithdrawal enum, and the base supplies the ValidAsOf date.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class DeclarationCategoryDetailWithdrawal
        : DeclarationCategoryDetailBase
    {
        public DeclarationCategoryDetailWithdrawal(XElement element)
            : base(element)
        {
        }

        public DeclarationCategoryDetailWithdrawal
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        public DeclarationCategoryReasonWithdrawal? Reason
        {
            get
            {
                // The Reason child is optional and its absence gives null. When it is present, its
                // text is parsed case-insensitively, and an unknown name throws ArgumentException
                // from Enum.Parse rather than giving null.
                var reasonElement = this.Element (SdTag.Reason);
                if (reasonElement == null)
                {
                    return null;
                }
                var s = (string)reasonElement;

                return (DeclarationCategoryReasonWithdrawal)System.Enum.Parse (typeof (DeclarationCategoryReasonWithdrawal), s, true);
            }
        }


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.Withdrawal; }
        }
    }
}
