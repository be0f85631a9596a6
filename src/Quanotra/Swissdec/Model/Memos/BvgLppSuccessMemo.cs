/*
 * Converts a successful result into a memo derived from ReceiverGetResultSuccessMemo. Unlike the
 * other success memos, it declares a public converting constructor and no Create of its own. It
 * copies the date, maps code descriptions when present, and always converts staff and summary.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppSuccessMemo : ReceiverGetResultSuccessMemo
    {
        // Needed for round-trip serialization.
        [JsonConstructor]
        public BvgLppSuccessMemo()
        {
        }

        public BvgLppSuccessMemo(BvgLppSuccess success)
        {
            this.ChangesConsideredUpTo = success.ChangesConsideredUpTo;
            var codeDescriptions = success.CodeDescriptions;
            // A null list keeps CodeDescriptions null, which drops it from the JSON. An empty list
            // gives an empty array.
            if (codeDescriptions != null)
            {
                this.CodeDescriptions = codeDescriptions
                    .Select(x => new BvgLppCodeDescriptionMemo(x))
                    .ToArray();
            }
            // Staff and Summary must be non-null, because their memo constructors read them
            // directly.
            this.Staff = new BvgLppStaffMemo(success.Staff);
            this.Summary = new BvgLppSummaryMemo(success.Summary);
        }

        [JsonProperty]
        [JsonConverter(typeof(DateConverter))]
        public DateTime ChangesConsideredUpTo { get; private set; }
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public BvgLppCodeDescriptionMemo[] CodeDescriptions { get; private set; }
        [JsonProperty]
        public BvgLppStaffMemo Staff { get; private set; }
        [JsonProperty]
        public BvgLppSummaryMemo Summary { get; private set; }
    }
}
