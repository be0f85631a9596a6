/*
 * Represents a bundle that ends a chain: it sends nothing, and its request, response, manifest and
 * receiver states all come from the previous response bundle. Completing it only notifies the
 * monitor and emits itself, and scheduling yields no further requests. Changing manifest data
 * pushes the data into the previous bundle and wraps the result in a new terminal bundle.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Model {

    public class TerminalBundle : IRequestBundle, IResponseBundle {

        /// <summary>
        /// Most members read through previousBundle, so they need it to be non-null.
        /// </summary>
        public TerminalBundle(BundleId bundleId, IResponseBundle previousBundle, ReceiverId specificReceiverInstanceId, ReceiverId specificReceiverReferenceId) {
            this.Id = bundleId;
            this.PreviousResponseBundle = previousBundle;
            this.SpecificReceiverReferenceId = specificReceiverReferenceId;
            this.SpecificReceiverInstanceId = specificReceiverInstanceId;
        }

        /// <summary>
        /// If SetManifestData on the previous bundle returns something that is not an
        /// IResponseBundle, the cast gives null.
        /// </summary>
        private TerminalBundle(TerminalBundle template, ICaseManifestData manifestData)
            : this(template.Id, template.PreviousResponseBundle.SetManifestData(manifestData) as IResponseBundle, template.SpecificReceiverInstanceId, template.SpecificReceiverReferenceId) { }





        public BundleId Id { get; }
        public ReceiverId SpecificReceiverReferenceId { get; }
        public ReceiverId SpecificReceiverInstanceId { get; }
        public IResponseBundle PreviousResponseBundle { get; }


        /// <summary>
        /// Walks the chain from the previous bundle back to the oldest, stopping at the first null
        /// link.
        /// </summary>
        public IEnumerable<IResponseBundle> PreviousResponseBundles {
            get {
                var previous = this.PreviousResponseBundle;
                while (previous != null) {
                    yield return previous;
                    previous = previous.PreviousResponseBundle;
                }
            }
        }


        public CaseId CaseId => this.Id.CaseId;
        /// <summary>
        /// Combines the case's configuration with the decimal version of the previous bundle's
        /// request.
        /// </summary>
        public ConfigurationId ConfigurationId => new ConfigurationId(this.CaseId.Configuration, this.Request.DecimalVersion);
        public RequestKind RequestKind => this.Id.RequestKind;


        public ServiceRequest Request => this.PreviousResponseBundle.Request;
        public ServiceResponse Response => this.PreviousResponseBundle.Response;
        public Data.SendRequest InitialRequest => this.PreviousResponseBundles.InitialRequest();
        public ServiceResponse InitialResponse => this.PreviousResponseBundles.InitialResponse();


        public IEnumerable<Message> Messages => this.PreviousResponseBundle.Messages;
        public IEnumerable<Message> SelfAndPreviousMessages => this.PreviousResponseBundle.SelfAndPreviousMessages;
        public IEnumerable<IResponseBundle> SelfAndPreviousResponseBundles => this.PreviousResponseBundles.StartWith(this);
        public IEnumerable<IBundle> SelfAndPreviousBundles => this.PreviousResponseBundles.AsEnumerable().StartWith(this);
        public ICaseManifestData ManifestData => this.PreviousResponseBundle.ManifestData;


        /// <summary>
        /// The flags on this and the following lines are fixed: never loaded, always created,
        /// always the start of a step, and no login info of its own.
        /// </summary>
        public bool IsLoaded => false;
        public bool IsCreated => true;
        public bool IsCanceled => this.PreviousResponseBundle.IsCanceled;
        public bool IsSubstituted => this.PreviousResponseBundle.IsSubstituted;
        public bool IsFaulted => this.PreviousResponseBundle.IsFaulted;
        public bool IsStartOfStep => true;
        public ICompletionLoginInfo SpecificCompletionLoginInfo => null;



        public ReceiverStateKind GetReceiverStateKind(ReceiverId referenceId) {
            return this.PreviousResponseBundle.GetReceiverStateKind(referenceId);
        }

        public ReceiverStepKind GetReceiverStepKind(ReceiverId referenceId) {
            return this.PreviousResponseBundle.GetReceiverStepKind(referenceId);
        }

        /// <summary>
        /// There is no stored polling state, so it is guessed from the receiver's step kind. A null
        /// referenceId is passed through unchanged.
        /// </summary>
        public PollingStateKind GetPollingStateKind(ReceiverId referenceId = null) {
            return this.GetReceiverStepKind(referenceId).GuessPollingState();
        }


        /// <summary>
        /// Nothing is left to complete, so verification returns the bundle unchanged.
        /// </summary>
        public bool ToBeCompleted(IEnumerable<ReceiverTransmissionStep> currentSteps) => false;
        public IResponseBundle Verify() => this;


        /// <summary>
        /// Exceptions from the monitor are delivered as an error in the observable rather than
        /// thrown to the caller.
        /// </summary>
        public IObservable<IResponseBundle> CompleteBundle(IElmServices services, IBundleMonitor monitor, IEnumerable<ReceiverTransmissionStep> currentSteps) {

            try {
                this.Monitor(monitor);
                return Observable.Return(this);
            } catch (Exception ex) {
                return Observable.Throw<IResponseBundle>(ex);
            }
        }




        public IBundle SetManifestData(ICaseManifestData manifestData) {

            // On interface types this compares references. Passing the same data instance avoids
            // building a new bundle.
            if (manifestData == this.ManifestData) {
                return this;
            }

            return new TerminalBundle(this, manifestData);
        }





        /// <summary>
        /// The chain ends here, so an empty set of next requests is always emitted.
        /// </summary>
        public IObservable<IEnumerable<IRequestBundle>> ScheduleNextRequests(IEnumerable<ReceiverTransmissionStep> currentSteps, IScheduler scheduler) {
            return Observable.Return(Enumerable.Empty<IRequestBundle>());
        }


        public override string ToString() => this.ToString(null);
    }
}
