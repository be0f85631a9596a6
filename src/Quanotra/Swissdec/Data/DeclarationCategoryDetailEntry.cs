/*
 * Entry detail of a declaration category. It reads its Reason into the
 * DeclarationCategoryReasonEntry enum, and the base supplies the ValidAsOf date.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class DeclarationCategoryDetailEntry
        : DeclarationCategoryDetailBase
    {
        public DeclarationCategoryDetailEntry(XElement element)
            : base(element)
        {
        }

        public DeclarationCategoryDetailEntry
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        public DeclarationCategoryReasonEntry? Reason
        {
            get
            {
                // A missing Reason element gives null. Otherwise the text is parsed ignoring case,
                // so "x" and "X" map to the same member, and text that names no member makes
                // Enum.Parse throw ArgumentException.
                var reasonElement = this.Element (SdTag.Reason);
                if (reasonElement == null)
                {
                    return null;
                }
                var s = (string)reasonElement;

                return (DeclarationCategoryReasonEntry)System.Enum.Parse (typeof (DeclarationCategoryReasonEntry), s, true);
            }
        }


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.Entry; }
        }
    }
}
