/*
 * Copies the Total and DetailsAvailable counts of a SummaryPersonsTotal into a memo for JSON. Both
 * are ints and deserialize to 0 when they are missing.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppSummaryPersonsTotalMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppSummaryPersonsTotalMemo()
        {
        }

        public BvgLppSummaryPersonsTotalMemo(SummaryPersonsTotal total)
        {
            this.Total = total.Total;
            this.DetailsAvailable = total.DetailsAvailable;
        }

        [JsonProperty]
        public int Total { get; private set; }
        [JsonProperty]
        public int DetailsAvailable { get; private set; }
    }
}
