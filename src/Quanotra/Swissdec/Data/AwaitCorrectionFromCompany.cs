/*
 * Reads a record that waits for a company correction. It holds a required ValidAsOf date, an
 * optional tax at source category and comment notifications. The category wrapper is built anew on
 * every read and uses this object's version, so repeated reads return distinct objects over the
 * same XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class AwaitCorrectionFromCompany
        : SwissdecData
    {
        public AwaitCorrectionFromCompany(XElement element)
            : base(element)
        {
        }

        public AwaitCorrectionFromCompany
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        /// <summary>
        /// The explicit XElement to DateTime cast throws when the ValidAsOf element is absent, so
        /// this date is required for the property to be read.
        /// </summary>
        public DateTime ValidAsOf => (DateTime)this.Element (SdTag.ValidAsOf);


        public TaxAtSourceCategory TaxAtSourceCategory
        {
            get
            {
                var e = this.Element (SdTag.TaxAtSourceCategory);
                if (e != null)
                {
                    return new TaxAtSourceCategory (e, this.Version);
                }
                return null;
            }
        }


        public INotifications Comment  => GetNotifications (SdTag.Comment);


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.AwaitCorrectionFromCompany;
            }
        }
    }
}
