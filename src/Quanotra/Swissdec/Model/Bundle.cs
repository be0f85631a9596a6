/*
 * Abstract base for one step's bundle in a case's exchange. It holds the bundle id, its request
 * (if any), the case manifest data and a link to the previous response bundle, so each bundle
 * heads a chain back to the first. Subclasses decide whether a bundle still needs completing and
 * how to complete it. Receiver state and step kinds are found by scanning this bundle's messages
 * and then each earlier bundle's messages, newest first, and taking the first value found. One
 * constructor builds a bundle from its request, one builds a response bundle without a request,
 * and one copies a template under new manifest data.
 */
using Alririo;
using Alririo.Linq;
using Alririo.Xml;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Quanotra.Swissdec.Model
{
    public abstract class Bundle : IBundle
    {
        /// <summary>
        /// Every constructor sets this; IsLoaded reads it through GetValueOrDefault, so a null
        /// would count as not loaded.
        /// </summary>
        private readonly bool? loaded;

        public abstract bool ToBeCompleted(IEnumerable<ReceiverTransmissionStep> currentSteps);

        public abstract IObservable<IResponseBundle> CompleteBundle(IElmServices services, IBundleMonitor monitor, IEnumerable<ReceiverTransmissionStep> currentSteps);

        public abstract IBundle SetManifestData(ICaseManifestData manifestData);

        protected static T LoadDocument<T>(IDocument document, CancellationToken cancellationToken)
            where T : Message
        {
            // The token is checked only once, before the read, and is not passed to the
            // deserializer, so a later cancellation does not stop it.
            cancellationToken.ThrowIfCancellationRequested();
            return ElmXmlTypeConverter.Instance.Deserialize<T>(document.Id.Location.FullName);
        }

        #region Constructors

        /// <summary>
        /// <see cref="InitialRequest"/> bundle.
        /// </summary>
        protected Bundle(BundleId bundleId, ICaseManifestData manifestData, ServiceRequest request, IResponseBundle previousBundle, bool loaded)
        {
            ManifestData = manifestData;
            this.loaded = loaded;
            PreviousResponseBundle = previousBundle;

            Id = bundleId;
            Request = request;

            // Compute to prevent state bleeding out of the bundle.
            var selfReceiverId = SpecificReceiverReferenceId;
            // Login info is looked up only when the request names a specific receiver; otherwise
            // it stays null and GetReceiverStepKind passes that null on.
            this.SpecificCompletionLoginInfo = selfReceiverId == null ? null : this.GetCompletionLoginInfo(selfReceiverId);
        }

        /// <summary>
        /// <see cref="SpecificResponse"/> bundle.
        /// </summary>
        protected Bundle(BundleId bundleId, ICaseManifestData manifestData, IResponseBundle previousBundle, bool loaded)
        {
            // NB: It has no <see cref="Request"/> yet, as it wasn't loaded from it's request. 

            ManifestData = manifestData;
            this.loaded = loaded;
            PreviousResponseBundle = previousBundle;

            // Request and SpecificCompletionLoginInfo stay null here, so both Specific receiver
            // ids return null and the Get methods use only the id the caller passes.
            Id = bundleId;
        }

        /// <summary>
        /// Keeps everything from the template except the manifest data, including its already
        /// computed login info, so that lookup is not repeated.
        /// </summary>
        protected Bundle(Bundle template, ICaseManifestData manifestData)
        {
            ManifestData = manifestData;

            this.loaded = template.loaded;
            PreviousResponseBundle = template.PreviousResponseBundle;

            Id = template.Id;
            Request = template.Request;
            this.SpecificCompletionLoginInfo = template.SpecificCompletionLoginInfo;
        }

        #endregion

        public BundleId Id { get; }

        public ServiceRequest Request { get; }

        public IResponseBundle PreviousResponseBundle { get; }

        public ICaseManifestData ManifestData { get; }

        public ICompletionLoginInfo SpecificCompletionLoginInfo { get; }

        public CaseId CaseId => Id.CaseId;

        public ReceiverId SpecificReceiverReferenceId => Request?.GetSpecificReceiverReferenceId(InitialRequest);
        public ReceiverId SpecificReceiverInstanceId => Request?.SpecificReceiverInstanceId;

        /// <summary>
        /// Reads Request without a null check, so it needs a bundle that has a request.
        /// </summary>
        public ConfigurationId ConfigurationId => new ConfigurationId(CaseId.Configuration, Request.DecimalVersion);

        public RequestKind RequestKind => Id.RequestKind;

        /// <summary>
        /// For an initial request kind, the bundle's own request is used (null if it is not a
        /// SendRequest); otherwise the initial request is searched for along the chain of previous
        /// response bundles.
        /// </summary>
        public SendRequest InitialRequest =>
            Quanotra.StepKindExtensions.IsInitial(RequestKind) ? Request as SendRequest : PreviousResponseBundles.InitialRequest();

        public virtual ServiceResponse InitialResponse => PreviousResponseBundles.InitialResponse();

        #region Computing properties from messages

        /// <summary>
        /// By default only the request, or nothing when there is none.
        /// </summary>
        public virtual IEnumerable<Message> Messages => System.Linq.EnumerableEx.Return(Request).NonNull();

        public IEnumerable<Message> SelfAndPreviousMessages
        {
            get
            {
                // Yields this bundle's messages first, then those of each previous bundle from
                // nearest to oldest, which gives the Get methods below their newest-first order.
                return SelfAndPreviousBundles.SelectMany(bundle => bundle.Messages);
            }
        }

        public IEnumerable<IResponseBundle> PreviousResponseBundles
        {
            get
            {
                // Walks the links lazily; for a chain C to B to A, reading this on C yields B then
                // A, and a bundle with no previous bundle yields nothing.
                var previous = PreviousResponseBundle;
                while (previous != null)
                {
                    yield return previous;
                    previous = previous.PreviousResponseBundle;
                }
            }
        }

        public IEnumerable<IBundle> SelfAndPreviousBundles => PreviousResponseBundles.AsEnumerable<IBundle>().StartWith(this);

        #endregion

        /// <summary>
        /// Whether the bundle reflects the XML documents from the store
        /// (<see langword="true"/>), or if it was created on the fly
        /// (<see langword="false"/>).
        /// </summary>
        public bool IsLoaded => loaded.GetValueOrDefault();
        public bool IsCreated => !IsLoaded;

        /// <summary>
        /// Bundle's manifest is canceled.
        /// </summary>
        public bool IsCanceled => ManifestData.IsCanceled();
        /// <summary>
        /// Bundle's manifest contains states that include substitution semantics.
        /// </summary>
        public bool IsSubstituted => ManifestData.AnyReceiverIsSubstituted();

        public bool IsFaulted => ManifestData.IsFaulted();

        /// <summary>
        /// For example, a bundle whose previous bundle has the same RequestKind continues a step,
        /// while the first bundle in the chain always starts one.
        /// </summary>
        public bool IsStartOfStep => PreviousResponseBundle == null || PreviousResponseBundle.RequestKind != RequestKind;

        public virtual ReceiverStateKind GetReceiverStateKind(ReceiverId referenceId = null)
        {
            referenceId = referenceId ?? SpecificReceiverReferenceId;

            // The first non-zero state, newest message first; zero (the default) when no message
            // reports a state for the receiver.
            return SelfAndPreviousMessages
                .Select(message => message.GetReceiverStateKind(referenceId))
                .Where(stateKind => stateKind != 0)
                .FirstOrDefault();
        }

        public virtual ReceiverStepKind GetReceiverStepKind(ReceiverId referenceId = null)
        {
            referenceId = referenceId ?? SpecificReceiverReferenceId;

            // The first message that returns a step kind decides; when none does, the default step
            // kind is returned.
            return SelfAndPreviousMessages
                .Select(message => message.GetReceiverStepKind(this.CaseId.Configuration, referenceId, this.SpecificCompletionLoginInfo))
                .Where(stepKind => stepKind.HasValue)
                .FirstOrDefault()
                .GetValueOrDefault();
        }

        public virtual PollingStateKind GetPollingStateKind(ReceiverId referenceId = null)
        {
            referenceId = referenceId ?? SpecificReceiverReferenceId;

            // The manifest's polling state for the receiver wins; only when the receiver has no
            // manifest entry or no state is it guessed from the step kind.
            return this.ManifestData.GetReceiverManifest(referenceId)?.PollingState
                ?? this.GetReceiverStepKind(referenceId).GuessPollingState();
        }

        public override string ToString()
        {
            return this.ToString(referenceId: default);
        }
    }
}
