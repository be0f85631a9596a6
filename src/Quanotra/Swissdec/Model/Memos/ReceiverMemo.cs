/*
 * Builds a JSON snapshot of one receiver of a case from its CaseReceiverStatus. It records the
 * accounting period, the four case links and step from the manifest, the latest status, the
 * identity, the latest result, and polling, fault and error. Identity depends on the status
 * lookup, because the job state found there supplies the addressee context for tax identities.
 * Create wraps the constructor so that any exception while building yields null instead of a
 * partial memo.
 */
namespace Quanotra.Swissdec.Model.Memos
{
    using Quanotra.Swissdec.Data;
    using Quanotra.Swissdec.Model.Status;
    using Quanotra.Swissdec.Storage;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonObject(MemberSerialization.OptIn)]
    public class ReceiverMemo
    {
        /// <summary>
        /// The catch takes every exception, including a missing bundle, a failed cast or a null
        /// member, and returns null. Callers must handle a null memo.
        /// </summary>
        public static ReceiverMemo Create(CaseReceiverStatus status)
        {
            try
            {
                return new ReceiverMemo(status);
            }
            catch
            {
                return null;
            }
        }

        [JsonConstructor]
        protected ReceiverMemo()
        {
        }

        protected ReceiverMemo(CaseReceiverStatus status)
        {
            var receiver = status.Receiver;

            this.AccountingPeriod
                = receiver.AccountingPeriod.ToString();

            var manifest = receiver.ReceiverManifest;
            this.Previous
                = manifest.PreviousCaseGuid;
            this.Next
                = manifest.NextCaseGuid;
            this.Predecessor
                = manifest.PredecessorCaseGuid;
            this.Successor
                = manifest.SuccessorCaseGuid;

            this.State
                = manifest.StepKind;

            // The status source depends on the first request of the receiver. A
            // DeclareSalarySyncRequest reads the latest sync status bundle, and every other
            // request reads the regular one.
            var latestStatusResponseBundle
                = receiver.InitialRequest is DeclareSalarySyncRequest
                ? receiver.Bundle.GetLatestSyncStatusResponseBundle ()
                : receiver.Bundle.GetLatestStatusResponseBundle ();

            // Declared outside the if blocks so that the identity step can read its addressee
            // context. It stays null when there is no status bundle, no Plausible part, or no job
            // state for this receiver. Status then stays null and Identity is built with a null
            // context.
            IReceiverState state = null;

            if (latestStatusResponseBundle != null)
            {
                var plausible
                    = (latestStatusResponseBundle.Response as GetStatusResponse)
                    .PlausibilityState.Plausible;

                if (plausible != null)
                {
                    // Job states are looked up by the receiver's ReferenceId.
                    state
                        = plausible.JobState[receiver.ReferenceId];

                    if (state != null)
                    {
                        this.Status
                            = ReceiverGetStatusMemo.Create(state);
                    }
                }
            }

            this.Identity
                = ReceiverIdentityMemo.Create(receiver.Instance, state?.Success?.AddresseeContext);

            // The bundle list only gives the result's metadata. The stored data bundle is then
            // fetched from the case store by that Id, and both are needed to build the result
            // memo. If either is missing, Result stays null.
            var latestResultBundle
                = receiver.Bundle.GetLatestResultBundle();
            
            if (latestResultBundle != null)
            {
                var dataBundle
                    = receiver.StoreCase.GetBundle(latestResultBundle.Id);

                if (dataBundle != null)
                {
                    this.Result
                        = new GetResultBundleMemo(dataBundle, latestResultBundle);
                }
            }

            var receiverManifest
                = status.Receiver.ReceiverManifest;

            this.Polling
                = receiverManifest.PollingState;
            this.Fault
                = receiverManifest.Fault;
            this.Error
                = receiverManifest.Error;
        }

        #region Properties

        [JsonProperty]
        public string AccountingPeriod
        {
            get;
            private set;
        }

        [JsonProperty]
        public System.Guid? Previous
        {
            get;
            private set;
        }

        [JsonProperty]
        public System.Guid? Next
        {
            get;
            private set;
        }

        [JsonProperty]
        public System.Guid? Predecessor
        {
            get;
            private set;
        }

        [JsonProperty]
        public System.Guid? Successor
        {
            get;
            private set;
        }

        /// <summary>
        /// Enum values are written as member names.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public ReceiverStepKind State
        {
            get;
            private set;
        }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public PollingStateKind Polling
        {
            get;
            private set;
        }

        [JsonProperty]
        public ReceiverIdentityMemo Identity
        {
            get;
            private set;
        }

        [JsonProperty]
        public ReceiverGetStatusMemo Status
        {
            get;
            private set;
        }

        [JsonProperty]
        public GetResultBundleMemo Result
        {
            get;
            private set;
        }

        [JsonProperty]
        public ExceptionMemo Fault
        {
            get;
            private set;
        }

        [JsonProperty]
        public ExceptionMemo Error
        {
            get;
            private set;
        }

        #endregion
    }
}
