/*
 * Copies a BvgLppAssuranceCategoryCodeDiff into a memo of five strings: Value and four "from"
 * values. BvgLppContributionMemo creates one only when a contribution has a code, and this
 * constructor needs that code to be non-null.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppContributionCodeMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppContributionCodeMemo()
        {
        }
        
        /// <summary>
        /// Each string is copied as it is. A null in the source stays null and is written according
        /// to the serializer's null handling.
        /// </summary>
        public BvgLppContributionCodeMemo(BvgLppAssuranceCategoryCodeDiff code)
        {
            this.Value = code.Value;
            this.MappingFrom = code.MappingFrom;
            this.ManualMutationRequiredFrom = code.ManualMutationRequiredFrom;
            this.AutomaticMutationPossibleFrom = code.AutomaticMutationPossibleFrom;
            this.AutomaticMutationProcessedFrom = code.AutomaticMutationProcessedFrom;
        }

        [JsonProperty]
        public string Value { get; private set; }
        [JsonProperty]
        public string MappingFrom { get; private set; }
        [JsonProperty]
        public string ManualMutationRequiredFrom { get; private set; }
        [JsonProperty]
        public string AutomaticMutationPossibleFrom { get; private set; }
        [JsonProperty]
        public string AutomaticMutationProcessedFrom { get; private set; }
    }
}
