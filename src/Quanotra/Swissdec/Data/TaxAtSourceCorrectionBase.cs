/*
 * Shared content of the old and new sides of a tax at source correction: an optional declaration
 * category, an optional category, and three amounts. The wrapper properties return null when the
 * child is absent and build a new object with this version on each read.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class TaxAtSourceCorrectionBase
        : SwissdecData
    {
        public TaxAtSourceCorrectionBase(XElement element)
            : base(element)
        {
        }

        public TaxAtSourceCorrectionBase
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        public DeclarationCategory DeclarationCategory
        {
            get
            {
                var e = this.Element (SdTag.DeclarationCategory);
                if (e != null)
                {
                    return new DeclarationCategory (e, this.Version);
                }
                return null;
            }
        }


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


        /// <summary>
        /// The nullable casts give null for a missing element, but text that is not a valid decimal
        /// throws FormatException.
        /// </summary>
        public decimal? TaxableEarning => (decimal?)this.Element (SdTag.TaxableEarning);


        public decimal? AscertainedTaxableEarning => (decimal?)this.Element (SdTag.AscertainedTaxableEarning);


        public decimal? TaxAtSource => (decimal?)this.Element (SdTag.TaxAtSource);
    }
}
