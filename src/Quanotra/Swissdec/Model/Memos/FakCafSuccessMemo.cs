/*
 * Memo for a successful result whose only content is the quittance without completion. The static
 * Create hides the base Create and returns null when that quittance is null or has no entries.
 * Otherwise the private constructor wraps it in a FakCafTotalsMemo.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using System.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class FakCafSuccessMemo : ReceiverGetResultSuccessMemo
    {
        public static new FakCafSuccessMemo Create(FakCafSuccess success)
        {
            var quittanceWithoutCompletion = success.QuittanceWithoutCompletion;
            // An empty quittance is treated the same as a missing one, so callers get null in both
            // cases.
            if (quittanceWithoutCompletion != null && quittanceWithoutCompletion.Any ())
            {
                return new FakCafSuccessMemo(quittanceWithoutCompletion);
            }
            return null;
        }

        // Needed for round-trip serialization.
        [JsonConstructor]
        public FakCafSuccessMemo()
        {
        }
        
        private FakCafSuccessMemo(FakCafTotalsConsumer quittanceWithoutCompletion)
        {
            this.QuittanceWithoutCompletion = new FakCafTotalsMemo(quittanceWithoutCompletion);
        }

        [JsonProperty]
        public FakCafTotalsMemo QuittanceWithoutCompletion { get; private set; }
    }
}
