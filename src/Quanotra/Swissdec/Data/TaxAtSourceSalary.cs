/*
 * Wraps a tax at source salary as an institution salary in the TaxAtSource domain. It reads the
 * canton, the municipality id, the current month, a confirmation flag and any number of correction
 * results. The canton, municipality and month are required and throw when their elements are
 * missing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class TaxAtSourceSalary
        : InstitutionSalary
    {
        public TaxAtSourceSalary(XElement element)
            : base(element)
        {
        }

        public TaxAtSourceSalary
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        public override DomainId DomainId => DomainId.TaxAtSource;


        /// <summary>
        /// Canton, in which the tax are to be charged.
        /// </summary>
        public Canton TaxAtSourceCanton
        {
            get
            {
                var s = (string)this.Element (SdTag.TaxAtSourceCanton);
                // Unlike the reason enums, this parse is case-sensitive. A missing element gives a
                // null string, which makes Enum.Parse throw ArgumentNullException.
                return (Canton)System.Enum.Parse (typeof (Canton), s);
            }
        }


        /// <summary>
        /// The non-nullable int cast throws when the element is missing and FormatException for
        /// non-integer text.
        /// </summary>
        public int TaxAtSourceMunicipalityId => (int)this.Element (SdTag.TaxAtSourceMunicipalityId);


        public AccountingPeriod CurrentMonth =>
            new AccountingPeriod.Month
            (
                (System.DateTime)this.Element (SdTag.CurrentMonth)
            );


        /// <summary>
        /// Only the presence of the element counts. Its content is never read, so even an empty
        /// CurrentConfirmed element gives true.
        /// </summary>
        public bool CurrentConfirmed => this.Element (SdTag.CurrentConfirmed) != null;


        public IEnumerable<CorrectionResult> Correction
        {
            get
            {
                // Lazy, and yields a new CorrectionResult for each Correction child on every
                // enumeration. The sequence is empty when there is no such child.
                return this.Elements (SdTag.Correction)
                           .Select (e => new CorrectionResult (e, this.Version));
            }
        }


        public override void AssertValid()
        {
        }


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.TaxAtSourceSalary;
            }
        }
    }
}
