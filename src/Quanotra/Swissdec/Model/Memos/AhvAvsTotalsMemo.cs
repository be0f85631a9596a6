/*
 * Copies six totals from an AhvAvsTotalsConsumer into decimal properties for JSON. The constructor
 * copies each field once, and Newtonsoft.Json fills the private setters during deserialization.
 */
using Newtonsoft.Json;
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsTotalsMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public AhvAvsTotalsMemo()
        {
        }

        public AhvAvsTotalsMemo(AhvAvsTotalsConsumer totals)
        {
            this.TotalAhvAvsIncomes = totals.TotalAhvAvsIncomes;
            this.TotalAhvAvsOpen = totals.TotalAhvAvsOpen;
            this.TotalAlvAcIncomes = totals.TotalAlvAcIncomes;
            this.TotalAlvzAcsIncomes = totals.TotalAlvzAcsIncomes;
            this.TotalAlvAcOpen = totals.TotalAlvAcOpen;
            // This is the only nullable total, so a missing source value stays null. The five
            // others are non-nullable and become 0 when the JSON being deserialized lacks them.
            this.TotalFlgLfaIncomes = totals.TotalFlgLfaIncomes;
        }

        [JsonProperty]
        public decimal TotalAhvAvsIncomes { get; private set; }
        [JsonProperty]
        public decimal TotalAhvAvsOpen { get; private set; }
        [JsonProperty]
        public decimal TotalAlvAcIncomes { get; private set; }
        [JsonProperty]
        public decimal TotalAlvzAcsIncomes { get; private set; }
        [JsonProperty]
        public decimal TotalAlvAcOpen { get; private set; }
        [JsonProperty]
        public decimal? TotalFlgLfaIncomes { get; private set; }
    }
}
