/*
 * Copies seven integer counts from a BvgLppSummaryContributions into a memo for JSON.
 * BvgLppSummaryMemo builds it from the summary's ContributionsBvgLppCode.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppSummaryContributionsMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppSummaryContributionsMemo()
        {
        }

        /// <summary>
        /// Each count is copied as it is. The parameterless constructor sets nothing, so a count
        /// missing from the JSON deserializes as 0.
        /// </summary>
        public BvgLppSummaryContributionsMemo(BvgLppSummaryContributions contributions)
        {
            this.Identical = contributions.Identical;
            this.ManualMutationRequiredFrom = contributions.ManualMutationRequiredFrom;
            this.AutomaticMutationPossibleFrom = contributions.AutomaticMutationPossibleFrom;
            this.AutomaticMutationProcessedFrom = contributions.AutomaticMutationProcessedFrom;
            this.MappedFrom = contributions.MappedFrom;
            this.Unknown = contributions.Unknown;
            this.Missing = contributions.Missing;
        }

        [JsonProperty]
        public int Identical { get; private set; }
        [JsonProperty]
        public int ManualMutationRequiredFrom { get; private set; }
        [JsonProperty]
        public int AutomaticMutationPossibleFrom { get; private set; }
        [JsonProperty]
        public int AutomaticMutationProcessedFrom { get; private set; }
        [JsonProperty]
        public int MappedFrom { get; private set; }
        [JsonProperty]
        public int Unknown { get; private set; }
        [JsonProperty]
        public int Missing { get; private set; }
    }
}
