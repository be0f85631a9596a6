/*
 * Wraps a successful result in a memo for JSON, derived from ReceiverGetResultSuccessMemo.
 * Instances are made through the static Create, which hides the base Create. Create returns null
 * when the success has neither a quittance without completion nor a result, so callers must handle
 * null. Otherwise the private constructor converts whichever parts are present: the totals into
 * AhvAvsTotalsMemo, and the result's staff into name-sorted person memos plus a summary memo.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using System;
using static Quanotra.Swissdec.Data.AhvAvsSuccess;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsSuccessMemo : ReceiverGetResultSuccessMemo
    {
        public static new AhvAvsSuccessMemo Create(AhvAvsSuccess success)
        {
            var quittanceWithoutCompletion = success.QuittanceWithoutCompletion;
            var result = success.Result;
            if (quittanceWithoutCompletion != null || result != null)
            {
                return new AhvAvsSuccessMemo (quittanceWithoutCompletion, result);
            }
            return null;
        }

        // Needed for round-trip serialization.
        [JsonConstructor]
        public AhvAvsSuccessMemo()
        {
        }

        /// <summary>
        /// With only the quittance present, ChangesConsideredUpTo, Staff and Summary stay null.
        /// With only a result, QuittanceWithoutCompletion stays null and is left out of the JSON.
        /// </summary>
        private AhvAvsSuccessMemo(AhvAvsTotalsConsumer quittanceWithoutCompletion, ResultType result)
        {
            if (quittanceWithoutCompletion != null)
            {
                this.QuittanceWithoutCompletion = new AhvAvsTotalsMemo(quittanceWithoutCompletion);
            }

            if (result != null)
            {
                this.ChangesConsideredUpTo = result.ChangesConsideredUpTo;
                // Staff and Summary are read without null checks, so a non-null result must have
                // both.
                this.Staff = result.Staff.ToOrderedMemos();
                this.Summary = new AhvAvsSummaryMemo(result.Summary);
            }
        }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public AhvAvsTotalsMemo QuittanceWithoutCompletion { get; private set; }
        [JsonProperty]
        [JsonConverter (typeof (DateConverter))]
        public DateTime? ChangesConsideredUpTo { get; private set; }
        [JsonProperty]
        public AhvAvsPersonMemo[] Staff { get; private set; }
        [JsonProperty]
        public AhvAvsSummaryMemo Summary { get; private set; }
    }
}
