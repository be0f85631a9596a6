/*
 * One receiver of a case: a receiver instance and accounting period paired with the bundle and
 * store case that currently hold its state. Most properties are computed on every read, either
 * from the bundle and its initial request and response (dates, step kind) or from the store case
 * manifest (canceled, accepted, failed), so they depend on those being set. With produces a copy
 * that points to a newer bundle or store case, and IsAheadOf decides which of two receivers with
 * the same reference id the frame dictionaries keep. Equality combines the reference id, the
 * accounting period and the bundle reference.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model.Status;
using Quanotra.Swissdec.Storage;
using System;

namespace Quanotra.Swissdec.Model
{
    /// <summary>
    /// A <see cref="Case"/> receiver holds the state of the underlying receiver bundle, as
    /// well as properties of the case manifest.
    /// </summary>
    public class CaseReceiver
        : IEquatable<CaseReceiver>, IReceiverSubstitutionInfo
    {
        /// <summary>
        /// Leaves Bundle, StoreCase and Consumer null, so properties that read the manifest or the
        /// initial request need values from the other constructor.
        /// </summary>
        public CaseReceiver(IReceiverInstance instance, AccountingPeriod accountingPeriod)
        {
            this.Instance = instance;
            this.AccountingPeriod = accountingPeriod;
        }

        public CaseReceiver(IBundle bundle, IStoreCase storeCase, IReceiverInstance instance, IReceiverConsumer consumer, AccountingPeriod accountingPeriod)
        {
            this.StoreCase = storeCase;
            this.Bundle = bundle;
            this.Instance = instance;
            this.Consumer = consumer;
            this.AccountingPeriod = accountingPeriod;
        }

        public IBundle Bundle { get; }
        public IStoreCase StoreCase { get; }
        public IReceiverInstance Instance { get; }
        public IReceiverConsumer Consumer { get; }
        public AccountingPeriod AccountingPeriod { get; }

        /// <summary>
        /// Null when the initial request has no substitution.
        /// </summary>
        public string PredecessorIdWithAcceptedState => InitialRequest.Substitution?.PredecessorIdWithAcceptedState;

        public ICaseManifest Manifest => StoreCase.Manifest;

        public SendRequest InitialRequest => Bundle.InitialRequest;
        public ServiceResponse InitialResponse => Bundle.InitialResponse;

        /// <summary>
        /// The creation date of the initial request's declaration.
        /// </summary>
        public DateTimeOffset CreationDate => InitialRequest.CreationDate;

        public DateTimeOffset TransmissionStartDate => InitialRequest.RequestContext.TransmissionDate;

        /// <summary>
        /// Uses the response's transmission date when the bundle is a response bundle, otherwise
        /// the date of the bundle's own request.
        /// </summary>
        public DateTimeOffset TransmissionEndDate =>
            ResponseBundle?.Response.ResponseContext.TransmissionDate ??
            Bundle.Request.RequestContext.TransmissionDate;

        public CaseId CaseId => StoreCase.Id;

        public ConfigurationId ConfigurationId => Bundle.ConfigurationId;

        /// <summary>
        /// A <see cref="CaseReceiver"/> is identified by a
        /// <see cref="Storage.CaseReceiverId"/>, which is composed of a
        /// <see cref="Storage.CaseId"/> and a <see cref="Storage.ReceiverId"/>.
        /// </summary>
        public ReceiverId ReferenceId => Instance.ReferenceId;
        public ReceiverId InstanceId => Instance.InstanceId;

        public CaseReceiverId CaseInstanceId => new CaseReceiverId(CaseId, InstanceId);
        /// <summary>
        /// Keyed by reference id rather than instance id; this is the key the receiver frame
        /// dictionaries merge on.
        /// </summary>
        public CaseReceiverId CaseReferenceId => new CaseReceiverId(CaseId, ReferenceId);

        /// <summary>
        /// Null when there is no initial response yet.
        /// </summary>
        public string DeclarationId => InitialResponse?.ResponseContext.DeclarationId;

        public SubstitutionDomain SubstitutionDomain => InitialRequest.GetSubstitutionDomain(CaseId.Configuration);

        public ReceiverStepKind ReceiverStepKind => Bundle?.GetReceiverStepKind(ReferenceId) ?? default;

        /// <summary>
        /// Without a bundle the step kind is the default, so the guessed polling state starts from
        /// that.
        /// </summary>
        public PollingStateKind ReceiverPollStateKind =>
            Bundle?.GetPollingStateKind(ReferenceId) ?? ReceiverStepKind.GuessPollingState();

        public ReceiverAccountingPeriod ReceiverAccountingPeriod =>
            new ReceiverAccountingPeriod(InstanceId, ReferenceId, AccountingPeriod);

        public IReceiverManifestData ReceiverManifest => Manifest.GetReceiverManifest(ReferenceId);

        #region Status bits, for presentation layer (NOT status!)

        /// <summary>
        /// An unknown receiver also counts as failed, and so as done.
        /// </summary>
        public bool IsUnknown => ReferenceId == ReceiverId.Unknown;

        public bool IsWaitingForCompletionRelease => ReceiverStepKind.IsWaitingForCompletionRelease();
        public bool IsCompletionReleased => ReceiverStepKind.IsCompletionReleased();

        public bool IsWaitingForResultIntegration => ReceiverStepKind.IsWaitingForResultIntegration();
        public bool IsResultIntegrated => ReceiverStepKind.IsResultIntegrated();

        public bool IsCanceled => ReceiverManifest.IsCanceled();
        public bool IsSubstituted => ReceiverManifest.IsSubstituted();
        public bool IsAccepted => ReceiverManifest.IsAccepted();

        public bool IsCompleted => ReceiverStepKind.IsCompleted();

        public bool HasError => ReceiverManifest.HasError();
        public bool IsFailed => ReceiverManifest.IsFailed() || IsUnknown;
        public bool IsFaulted => ReceiverManifest.IsFaulted() || Manifest.IsFaulted();

        /// <summary>
        /// Case completes its completion observer once every receiver in a loaded frame is done.
        /// </summary>
        public bool IsDone => IsCompleted || IsFailed || IsCanceled;

        #endregion

        /// <summary>
        /// Null when the bundle is only a request bundle.
        /// </summary>
        private IResponseBundle ResponseBundle => Bundle as IResponseBundle;

        #region Helper methods and operators

        public bool IsAheadOf(CaseReceiver other)
        {
            // Equal request kinds count as ahead, so in a merge the later receiver replaces the
            // earlier one; one with a lower kind is dropped. Both bundles must be set.
            return other == null || !(Bundle.RequestKind < other.Bundle.RequestKind);
        }

        public CaseReceiverStatus GetStatus()
        {
            return new CaseReceiverStatus(this);
        }

        public CaseReceiver With(IBundle bundle, IStoreCase storeCase)
        {
            var actualBundle = bundle ?? Bundle;
            var actualStoreCase = storeCase ?? StoreCase;

            // A null argument keeps the current value; when nothing changes, the same instance is
            // returned, so the reference-based bundle equality still holds.
            if (actualBundle == Bundle && actualStoreCase == StoreCase)
            {
                return this;
            }
            return new CaseReceiver(actualBundle, actualStoreCase, Instance, Consumer, AccountingPeriod);
        }

        public override string ToString()
        {
            return Bundle?.ToString(ReferenceId) ?? ReferenceId.ToString();
        }

        #endregion

        #region IEquatable<CaseReceiver> Members

        public override int GetHashCode()
        {
            // Hashes the same three values that Equals compares, so equal receivers hash alike.
            return CaseReferenceId.GetHashCode() ^ AccountingPeriod.GetHashCode() ^ Bundle.GetHashCode();
        }

        public sealed override bool Equals(object obj)
        {
            return this.Equals(obj as CaseReceiver);
        }

        /// <remarks>
        /// Using <see cref="AccountingPeriod"/> to avoid problems with case receivers of
        /// notification receivers with the same id.
        /// </remarks>
        public virtual bool Equals(CaseReceiver other)
        {
            // Bundles are compared by reference, so two receivers over equal but distinct bundle
            // objects are not equal.
            return other != null
                   && this.CaseReferenceId.Equals(other.CaseReferenceId)
                   && this.AccountingPeriod.Equals(other.AccountingPeriod)
                   && this.Bundle == other.Bundle;
        }

        #endregion
    }
}
