/*
 * Copies a BvgLppCodeDescription's code and description strings into a memo for JSON.
 * BvgLppSuccessMemo builds an array of these when the success has code descriptions.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppCodeDescriptionMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppCodeDescriptionMemo()
        {
        }

        /// <summary>
        /// The source must not be null. Both strings are copied as they are, nulls included.
        /// </summary>
        public BvgLppCodeDescriptionMemo(BvgLppCodeDescription codeDescription)
        {
            this.Code = codeDescription.Code;
            this.Description = codeDescription.Description;
        }

        [JsonProperty]
        public string Code { get; private set; }
        [JsonProperty]
        public string Description { get; private set; }
    }
}
