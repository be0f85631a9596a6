/*
 * Copies a ProofOfInsurance into JSON as strings and string arrays: link, compensation office,
 * company, date, subject, salutations and text lines. The multi-line parts are materialized with
 * ToArraySlim, so the JSON holds arrays rather than lazy sequences.
 */
using Alririo.Linq;
using Quanotra.Swissdec.Data;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    ///  Encapsulates the proof of insurance of a job or return message.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ProofOfInsuranceMemo
    {
        [JsonConstructor]
        public ProofOfInsuranceMemo()
        {
        }

        public ProofOfInsuranceMemo(ProofOfInsurance proof)
        {
            var link = proof.Link;

            // Link is the only part checked for null. A null link leaves the property null, and it
            // is written as null because the property has no NullValueHandling.Ignore.
            if (link != null)
            {
                this.Link = link
                    .ToArraySlim();
            }

            // CompensationOffice, Company, Text and EndingSalutation go straight to ToArraySlim
            // without a null check.
            this.CompensationOffice = proof
                .CompensationOffice
                .ToArraySlim();

            this.Company = proof
                .Company
                .ToArraySlim();

            // The date is kept as the source string and is not parsed.
            this.Date = proof.Date;

            this.Subject = proof.Subject;

            this.StartingSalutation = proof.StartingSalutation;

            this.Text = proof
                .Text
                .ToArraySlim();

            this.EndingSalutation = proof
                .EndingSalutation
                .ToArraySlim();
        }

        [JsonProperty(PropertyName = "Link")]
        public string[] Link { get; private set; }

        [JsonProperty(PropertyName = "CompensationOffice")]
        public string[] CompensationOffice { get; private set; }

        [JsonProperty(PropertyName = "Company")]
        public string[] Company { get; private set; }

        [JsonProperty(PropertyName = "Date")]
        public string Date { get; private set; }

        [JsonProperty(PropertyName = "Subject")]
        public string Subject { get; private set; }

        [JsonProperty(PropertyName = "StartingSalutation")]
        public string StartingSalutation { get; private set; }

        [JsonProperty(PropertyName = "Text")]
        public string[] Text { get; private set; }

        [JsonProperty(PropertyName = "EndingSalutation")]
        public string[] EndingSalutation { get; private set; }
    }
}
