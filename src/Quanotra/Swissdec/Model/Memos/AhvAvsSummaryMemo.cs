/*
 * Copies the person tag count from AhvAvsSummary into a memo for JSON. Newtonsoft.Json fills the
 * private setter through the parameterless constructor.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsSummaryMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public AhvAvsSummaryMemo()
        {
        }

        public AhvAvsSummaryMemo(AhvAvsSummary summary)
        {
            this.NumberOfPersonTags = summary.NumberOfPersonTags;
        }

        [JsonProperty]
        public int NumberOfPersonTags { get; private set; }
    }
}
