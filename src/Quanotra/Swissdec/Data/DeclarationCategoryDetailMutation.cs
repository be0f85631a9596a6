/*
 * Mutation detail of a declaration category. It reads its Reason into the
 * DeclarationCategoryReasonMutation enum, and the base supplies the ValidAsOf date.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class DeclarationCategoryDetailMutation
        : DeclarationCategoryDetailBase
    {
        public DeclarationCategoryDetailMutation(XElement element)
            : base(element)
        {
        }

        public DeclarationCategoryDetailMutation
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        public DeclarationCategoryReasonMutation? Reason
        {
            get
            {
                // Returns null when there is no Reason child. Otherwise Enum.Parse matches the
                // text without regard to case and throws ArgumentException for text that names no
                // DeclarationCategoryReasonMutation member.
                var reasonElement = this.Element (SdTag.Reason);
                if (reasonElement == null)
                {
                    return null;
                }
                var s = (string)reasonElement;

                return (DeclarationCategoryReasonMutation)System.Enum.Parse (typeof (DeclarationCategoryReasonMutation), s, true);
            }
        }


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.Mutation; }
        }
    }
}
