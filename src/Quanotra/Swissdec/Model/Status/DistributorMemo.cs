/*
 * Captures the distributor side of a declaration: the initial send exchange, the latest status
 * exchange and any fault. Synchronous declarations and the others take separate paths, because
 * they use different send and status memo types and find their status bundle differently. Stored
 * bundles are fetched from the store case by bundle id, while the in-memory bundle chain comes
 * from the bundle passed in.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
    [JsonObject (MemberSerialization.OptIn)]
    public class DistributorMemo
    {
        [JsonConstructor]
        public DistributorMemo()
        {
        }

        public DistributorMemo(IStoreCase storeCase, IBundle bundle)
        {
            var initialBundle = bundle.GetInitialBundle ();
            var initialStoreBundle= storeCase.GetBundle (initialBundle.Id);
            // Sync path: the status memo and identity exist only once a sync status response has
            // arrived, and the identity is taken from that status's user agent.
            if (initialBundle.Request is DeclareSalarySyncRequest)
            {
                this.Send = new SendSyncBundleMemo (initialStoreBundle, initialBundle);
                var responseBundle = bundle.GetLatestSyncStatusResponseBundle ();
                if (responseBundle != null)
                {
                    this.Status = new GetStatusSyncBundleMemo (initialStoreBundle, responseBundle);
                    this.Identity = new UserAgentMemo (this.Status.UserAgent);
                }
            }
            else
            {
                this.Send = new SendBundleMemo(initialStoreBundle, initialBundle);
                // Here the identity comes from the send exchange itself, and only when the initial
                // bundle carries a response.
                if (initialBundle is IResponseBundle)
                {
                    this.Identity = new UserAgentMemo (this.Send.UserAgent);
                }
                var statusBundle = bundle.GetLatestStatusBundle ();
                if (statusBundle != null)
                {
                    var storeBundle = storeCase.GetBundle (statusBundle.Id);
                    // Status is set only when the status bundle is also found in the store.
                    if (storeBundle != null)
                    {
                        this.Status = new GetStatusBundleMemo(storeBundle, statusBundle);
                    }
                }
            }
            // The fault is read from the passed bundle's manifest, not from the initial bundle's.
            this.Fault = bundle.ManifestData.Fault;
        }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public UserAgentMemo Identity { get; private set; }

        [JsonProperty]
        public ISendBundleMemo Send { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public IGetStatusBundleMemo Status { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public ExceptionMemo Fault { get; private set; }

        /// <summary>
        /// These two are not serialized; both read through Send, so Send must be set.
        /// </summary>
        public string DeclarationId { get { return this.Send.DeclarationId; } }
        public string JobKey { get { return this.Send.JobKey; } }
    }
}
