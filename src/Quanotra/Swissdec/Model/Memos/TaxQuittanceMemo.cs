/*
 * Records the tax annuity and tax salary tag counts from a tax quittance as a JSON memo. The
 * parameterless constructor is used when reading, and the other constructor copies both counts
 * from the quittance.
 */
namespace Quanotra.Swissdec.Model.Memos
{
    using Quanotra.Swissdec.Data;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]
    public class TaxQuittanceMemo
    {
        [JsonConstructor]
        public TaxQuittanceMemo()
        {
        }

        public TaxQuittanceMemo(ITaxQuittance quittance)
        {
            this.NumberOfTaxAnnuityTags
                = quittance.NumberOfTaxAnnuityTags;

            this.NumberOfTaxSalaryTags
                = quittance.NumberOfTaxSalaryTags;
        }

        [JsonProperty]
        public int NumberOfTaxAnnuityTags
        {
            get;
            private set;
        }

        [JsonProperty]
        public int NumberOfTaxSalaryTags
        {
            get;
            private set;
        }
    }
}
