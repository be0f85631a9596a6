/*
 * Splits a Summary into person totals and contribution counts, each wrapped in its own memo. Both
 * parts are read without null checks, so the summary must have Persons and
 * ContributionsBvgLppCode.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppSummaryMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppSummaryMemo()
        {
        }

        public BvgLppSummaryMemo(Summary summary)
        {
            this.Persons = new BvgLppSummaryPersonsMemo(summary.Persons);
            this.Contributions = new BvgLppSummaryContributionsMemo(summary.ContributionsBvgLppCode);
        }

        [JsonProperty]
        public BvgLppSummaryPersonsMemo Persons { get; private set; }
        [JsonProperty]
        public BvgLppSummaryContributionsMemo Contributions { get; private set; }
    }
}
