/*
 * Adds the signed service response to a signed request bundle. SaveAsync first derives a polling
 * state, then, inside one store modification, writes the request and response messages and
 * rewrites each receiver's manifest entry. It then wraps the stored bundle as a ResponseBundle. A
 * polling exception surfaces only after the manifest has been written, as a BundleException that
 * carries the new bundle. TryReplacePrevious can fold a repeated response into the slot of its
 * predecessor.
 */
using Alririo;
using Alririo.Linq;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;

namespace Quanotra.Swissdec.Model {
    public class SignedResponseBundle : SignedRequestBundle {


        /// <summary>
        /// Set to true only by ReplacePrevious, whose bundle takes over the id of the bundle it
        /// replaces.
        /// </summary>
        readonly bool overridePrevious;





        public SignedResponseBundle(BundleId bundleId, SignedRequest signedRequest, SignedResponse signedResponse, IResponseBundle previousBundle, bool overridePrevious = false)
            : base(bundleId, signedRequest, previousBundle) {
            this.SignedResponse = signedResponse;
            this.overridePrevious = overridePrevious;
        }





        public SignedResponse SignedResponse { get;  }


        /// <summary>
        /// Writes the request and then the response (XML and signed SOAP form each) into the
        /// bundle's case.
        /// </summary>
        internal override IStoreCase SaveBundle(IStore store, CancellationToken cancellationToken) {
            // The base call stores the request first. The response is then written into the same
            // case that the base call returned.
            var storeCase = base.SaveBundle(store, cancellationToken);

            return this.SaveMessage(storeCase, MessageKind.Response, this.SignedResponse.Document, this.SignedResponse.SignedDocument);
        }




        public ServiceResponse Response => this.SignedResponse.Message;





        /// <summary>
        /// This response state decides whether polling applies and which strategy is used.
        /// </summary>
        public RequestStateKind RequestStateKind => Response.StateKind;





        /// <summary>
        /// Returns this unchanged when there is no previous bundle or the replacement conditions
        /// fail.
        /// </summary>
        public SignedResponseBundle TryReplacePrevious(IResponseBundle previousResponseBundle) {
            var toReplace = previousResponseBundle;
            if (toReplace != null) {
                if (CanReplacePrevious(toReplace)) {
                    return this.ReplacePrevious(toReplace);
                }
            }
            return this;
        }





        /// <summary>
        /// Each emitted polling state is saved through the store service. Manifest writing and the
        /// BundleException check both use that same polling state.
        /// </summary>
        public IObservable<IResponseBundle> SaveAsync(IElmServices services) {

            return this.CreatePollingState(services)
                .SelectMany(pollingState =>
                    services.StoreService.ModifyAsync(
                        (store, ct) => this.SaveBundleAndUpdateManifest(store, pollingState, ct),
                        bundle => bundle.Store)
                        .Select(storeBundle => this.ToResponseBundle(storeBundle, pollingState)));
        }






        /// <summary>
        /// This needs a multiple-kind request and matching request kind and status against the
        /// previous bundle, and again against the bundle before it. Example: three consecutive
        /// bundles of the same multiple kind with the same status give true; if the oldest of the
        /// three has a different status, the result is false.
        /// </summary>
        bool CanReplacePrevious(IResponseBundle previousBundle) {
            if (this.BundleId.RequestKind.IsMultiple() && this.BundleId.RequestKind == previousBundle.Id.RequestKind && this.Response.HasSameStatus(previousBundle.Response)) {
                previousBundle = previousBundle.PreviousResponseBundle;
                return this.BundleId.RequestKind == previousBundle.Id.RequestKind && this.Response.HasSameStatus(previousBundle.Response);
            }
            return false;
        }





        /// <summary>
        /// The new bundle takes the previous bundle's Id and links to that bundle's predecessor, so
        /// the replaced bundle leaves the chain.
        /// </summary>
        SignedResponseBundle ReplacePrevious(IResponseBundle previousBundle) {
            return new SignedResponseBundle(previousBundle.Id, this.SignedRequest, this.SignedResponse, previousBundle.PreviousResponseBundle, overridePrevious: true);
        }





        IResponseBundle ToResponseBundle(IStoreBundle storeBundle, PollingState pollingState) {
            var bundleId = storeBundle.Id;
            var manifestData = storeBundle.Case.Manifest.Data;
            var request = this.SignedRequest.Message;
            var response = this.SignedResponse.Message;
            // Manifest data is read from the freshly saved case, so the returned bundle reflects
            // the update made in SaveBundleAndUpdateManifest.
            var responseBundle = new ResponseBundle(bundleId, manifestData, request, response, this.PreviousBundle, pollingState, loaded: false);

            // Throw after the response bundle so that we can update the manifest accordingly
            if (pollingState.Exception != null) {
                throw new BundleException(responseBundle, pollingState.Exception);
            }
            
            return responseBundle;
        }















        /// <summary>
        /// The manifest must be updated after the messages are saved. The bundle is fetched from
        /// the case returned by the manifest update, not from the earlier one.
        /// </summary>
        IStoreBundle SaveBundleAndUpdateManifest(IStore store, PollingState pollingState, CancellationToken cancellationToken) {

            // Persist request and response
            var storeCase = this.SaveBundle(store, cancellationToken);

            // Update manifest
            storeCase = this.UpdateManifest(storeCase.Manifest, pollingState);

            // Return updated bundle
            return storeCase.GetBundle(this.BundleId);
        }





        IStoreCase UpdateManifest(ICaseManifest manifest, PollingState pollingState) {

            // Force update the manifest data in the response message (the received data might reflect
            // a previous request/response message but not necessarily match the manifest state)
            this.Response.Validate();
            // Select is lazy; SetReceiverManifests consumes it. There is one updated manifest
            // entry per receiver in the step dictionary.
            var receiverManifests = this.GetReceiverSteps()
                .Select(step => this.UpdateReceiverManifest(manifest, step.Key, step.Value, pollingState));

            // Update manifest
            return manifest.SetReceiverManifests(receiverManifests).Case;
        }





        /// <summary>
        /// Every listed receiver gets the same step-kind reset, fault reset and polling kind. Only
        /// the error differs, and it is set only when polling failed.
        /// </summary>
        IReceiverManifestData UpdateReceiverManifest(ICaseManifest manifest, ReceiverId referenceId, ReceiverStepKind stepKind, PollingState pollingState) {

            // Assume no error to fix
            var receiverManifest = manifest
                .GetReceiverManifest(referenceId)
                .SetStepKind(stepKind)
                .SetFault(null);  // Reset fault

            // (Consecutive wait states of the SV status request kept the step kind; that request
            // kind and state are not part of the ELM request and receiver states.)

            // Add polling exception, if any
            if (pollingState.Exception != null) {
                return receiverManifest
                    .SetPollingStateKind(pollingState.Kind)
                    .SetError(pollingState.Exception);
            }

            // Apply polling state
            return receiverManifest
                .SetPollingStateKind(pollingState.Kind);
        }









        /// <summary>
        /// The initial request and current request are passed as callbacks, so the response reads
        /// them only if it needs them.
        /// </summary>
        IReadOnlyDictionary<ReceiverId, ReceiverStepKind> GetReceiverSteps() {

            return this.Response.GetReceiversSteps(
                () => this.InitialRequest,
                () => this.Request,
                this.CaseId.Configuration,
                this.GetCompletionLoginInfo);
        }





        /// <summary>
        /// A status response supplies its own login info. A result response must target the same
        /// receiver as the specific reference ID, otherwise it throws, and then borrows the info
        /// from the latest earlier status response. Any other response kind yields null.
        /// </summary>
        ICompletionLoginInfo GetCompletionLoginInfo(ReceiverId referenceId) {

            if (!(this.Response is GetStatusResponse response)) {
                response = null;
                if (this.Response is GetResultResponse result) {
                    var specificReferenceId = result.GetSpecificReceiverReferenceId(this.InitialRequest, () => this.Request);
                    if (referenceId != specificReferenceId) {
                        throw new InvalidOperationException("Receiver reference IDs mismatch");
                    }
                    response = this.PreviousBundle.GetLatestStatusResponseBundle()?.Response as GetStatusResponse;
                }
            }
            return response?.GetReceiverCompletionLoginInfo(referenceId);
        }





        IObservable<PollingState> CreatePollingState(IElmServices services) {

            var stateKind = this.RequestStateKind;

            // Outside polling scope no strategy is requested and the state is Immediate.
            if (stateKind.InPollingScope()) {

                var strategy = services.PollingService.CreateOrChainStrategy(this.SpecificCaseReceiverReferenceId, stateKind);
                if (strategy == null) {
                    // Without a strategy the polling state is repeated right away (the SV status and
                    // result states that counted as finished are not ELM request states).
                    switch (stateKind) {
                        default:
                            return Observable.Return(PollingState.Immediate);
                    }
                }

                // Time comes from the remote time service for this bundle's configuration, not the
                // local clock.
                var timeService = services.GetPivService(this.ConfigurationId).RemoteTimeService;
                var context = this.CreatePollingContext(timeService);
                return Observable.Return(strategy.CreatePollingState(context));
            }
            return Observable.Return(PollingState.Immediate);
        }





        /// <summary>
        /// Staff count comes from the initial request. The start time is the transmission date of
        /// the request that opened the current state.
        /// </summary>
        PollingContext CreatePollingContext(ITimeService timeService) {

            return new PollingContext(
                this.SpecificCaseReceiverReferenceId,
                this.RequestStateKind,
                this.InitialRequest.Staff.Count,
                timeService.Now,
                this.GetStartOfCurrentRequestState().RequestContext.TransmissionDate,
                this.GetExpectedAvailability());
        }




        /// <summary>
        /// Picks the last bundle in the previous bundle's chain whose response has the current
        /// state kind. If the chain runs newest to oldest, as TerminalBundle's does, this is the
        /// earliest such bundle. With no match, the current request is used.
        /// </summary>
        ServiceRequest GetStartOfCurrentRequestState() {

            return this.PreviousBundle.SelfAndPreviousBundles
                .OfType<IResponseBundle>()
                .Where(b => b.Response.StateKind == this.RequestStateKind)
                .LastOrDefault()
                ?.Request
                ?? this.Request;
        }




        /// <summary>
        /// The current response is checked before the earlier ones. The first result response that
        /// carries processing data supplies the date; otherwise the value is null.
        /// </summary>
        DateTimeOffset? GetExpectedAvailability() {

            return this.PreviousBundle.SelfAndPreviousBundles
                .OfType<IResponseBundle>()
                .Select(bundle => bundle.Response)
                .StartWith(this.Response)
                .OfType<GetResultResponse>()
                .Select(response => response.SalaryResult.Processing)
                .NonNull()
                .FirstOrDefault()
                ?.ExpectedAvailability;

        }
    }
}
