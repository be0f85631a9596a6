/*
 * One side of a reversal. It accepts both the Old and the New root tag, so ReversalResult can use
 * this single type for either side.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class TaxAtSourceOldNewResult
        : TaxAtSourceCorrectionBase
    {
        public TaxAtSourceOldNewResult(XElement element)
            : base(element)
        {
        }

        public TaxAtSourceOldNewResult
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.Old;
                yield return SdTag.New;
            }
        }
    }
}
