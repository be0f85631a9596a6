/*
 * Reads a reversal: the month it concerns, the old and new tax at source values and comment
 * notifications. Old and New use the same wrapper type, which accepts either root tag. Each of
 * them is null when its element is missing and is built anew on every read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class ReversalResult
        : SwissdecData
    {
        public ReversalResult(XElement element)
            : base(element)
        {
        }

        public ReversalResult
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        /// <summary>
        /// The cast throws when there is no Month element, so the month is required.
        /// </summary>
        public DateTime Month => (DateTime)this.Element (SdTag.Month);


        public TaxAtSourceOldNewResult Old
        {
            get
            {
                var e = this.Element (SdTag.Old);
                if (e != null)
                {
                    return new TaxAtSourceOldNewResult (e, this.Version);
                }
                return null;
            }
        }


        public TaxAtSourceOldNewResult New
        {
            get
            {
                var e = this.Element (SdTag.New);
                if (e != null)
                {
                    return new TaxAtSourceOldNewResult (e, this.Version);
                }
                return null;
            }
        }


        public INotifications Comment
        {
            get { return this.GetNotifications (SdTag.Comment); }
        }


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.Reversal; }
        }
    }
}
