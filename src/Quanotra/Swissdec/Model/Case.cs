using Alririo;
using Alririo.Diagnostics;
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace Quanotra.Swissdec.Model
{
    /// <summary>
    /// A <see cref="Case"/> wraps both <see cref="Storage.CaseId"/> and <see cref="IElmServices"/>.
    /// This allows for a running <see cref="Case"/> instance to be properly disposed if a new instance is requested with
    /// a possibly new <see cref="IElmServices"/> instance.
    /// </summary>
    public sealed class Case : IObservable<ImmutableDictionary<CaseReceiverId, CaseReceiver>>, IDisposable
    {
        #region Static

        /// <summary>
        /// Reuses a live previous case as is; a disposed one is reloaded, and resumes completion
        /// only if it was completing when disposed.
        /// </summary>
        public static Case Load(IElmServices services, CaseId caseId, Case previousCase)
        {
            if (previousCase == null)
            {
                return Load(services, caseId, complete: false);
            }
            if (previousCase.IsDisposed)
            {
                return Load(services, caseId, complete: previousCase.IsCompleting);
            }
            return previousCase;
        }

        public static Case Load(IElmServices services, CaseId caseId, bool complete = false)
        {
            // The case is built from its stored bundles before any completion is started, so
            // completion works on the replayed load result.
            var case_ = new Case(services, caseId, Bundles.Load(services.StoreService, caseId));
            if (!complete)
            {
                return case_;
            }
            return case_.Complete();
        }

        #endregion

        private readonly Subject<IResponseBundle> completionBundlesSubject = new Subject<IResponseBundle>();

        private readonly IObservable<ImmutableDictionary<CaseReceiverId, CaseReceiver>> receiverFrames;

        private readonly IObservable<IEnumerable<IBundle>> loadedBundles;

        private readonly CompositeDisposable disposable;

        private int completing;

        private Case(IElmServices services, CaseId caseId, IObservable<IEnumerable<IBundle>> loadedBundles)
        {
            // Assemble the receiver frame

            Id = caseId;
            Services = services;

            // Cancellation of the load ends the stream without error; Replay(1) lets both the
            // receiver frames and Complete share one load.
            var responseBundle = loadedBundles
                .Catch((OperationCanceledException e) => Observable.Empty<IEnumerable<IBundle>>())
                .Replay(1, TaskPoolScheduler.Default);

            this.loadedBundles = responseBundle;

            // Each loaded frame checks whether every receiver is done, and if so ends the
            // completion stream so the Concat below can finish.
            var loadedReceiverFrames = this.loadedBundles
                .ToReceivers(services.StoreService, services.InstantiateCantonsOfTaxation)
                .Do(loadedReceiverFrame => OptionallyCompleteCompletionObserver(loadedReceiverFrame));

            var completionReceiverFrames = CompletionBundles
                .ToReceivers(services.StoreService, services.InstantiateCantonsOfTaxation);

            // Completion frames are only subscribed after the loaded frames finish, because of
            // Concat. Any other failure yields one empty frame instead of an error. Per receiver
            // id, a later frame only replaces an earlier one when its request kind is not behind.
            var receiverFrames = loadedReceiverFrames
                .Concat(completionReceiverFrames)
                .Catch((OperationCanceledException e) => Observable.Empty<IEnumerable<CaseReceiver>>())
                .Catch((Exception e) => Observable.Return(Enumerable.Empty<CaseReceiver>()))
                .ToImmutableDictionary(
                    receiver => receiver.CaseReferenceId,
                    (previous, current) => current.IsAheadOf(previous),
                    CaseReceiverIdComparer.Get(services.InstantiateCantonsOfTaxation)
                )
                .Trace("Case.receiverFrame", x => x.Values.ToStringEx())
                .Replay(1, TaskPoolScheduler.Default);

            this.receiverFrames = receiverFrames;

            // Both replays connect here, so loading starts as soon as the case is constructed,
            // whether or not anyone subscribes.
            disposable = new CompositeDisposable(
                responseBundle.Connect(),
                receiverFrames.Connect()
            );
        }

        /// <summary>
        /// The <see cref="IObservable{T}"/> of NEW completion bundles.
        /// </summary>
        private IObservable<IResponseBundle> CompletionBundles => completionBundlesSubject;

        /// <summary>
        /// Provides the set of new (completed) bundles as it becomes available.
        /// </summary>
        private IObserver<IResponseBundle> CompletionObserver => completionBundlesSubject;

        public CaseId Id { get; private set; }

        public IElmServices Services { get; private set; }

        public bool IsCompleting => completing != 0;

        public bool IsDisposed => disposable.IsDisposed;

        /// <summary>
        /// Darn... i wasn't able to appropriately order messages in a reactive context.
        /// So i resorted to using a flag when completing.
        /// </summary>
        public Case Complete()
        {
            // Only the first call starts completion; later calls return the same case until a
            // BundleException resets the flag.
            if (Interlocked.CompareExchange(ref completing, 1, 0) == 0)
            {
                var disposable = Bundles
                    .Complete(loadedBundles, Services)
                    .Catch((BundleException e) =>
                    {
                        // The flag is cleared so a later Complete can retry; the error still
                        // reaches the completion observer.
                        Interlocked.Exchange(ref completing, 0);
                        return Observable.Throw<IResponseBundle>(e);
                    })
                    .Subscribe(CompletionObserver);

                // The completion subscription is owned by the case and ends on Dispose.
                this.disposable.Add(disposable);
            }
            return this;
        }

        public IDisposable Subscribe(IObserver<ImmutableDictionary<CaseReceiverId, CaseReceiver>> observer)
        {
            return receiverFrames.Subscribe(observer);
        }

        public void Dispose()
        {
            // Repeated calls do nothing after the first.
            if (!IsDisposed)
            {
                TraceMT.WriteLine(">> Case[{0}].Dispose()", Id);
                disposable.Dispose();
                TraceMT.WriteLine("<< Case[{0}].Dispose()", Id);
            }
        }

        /// <summary>
        /// True when stowing the store would move this case, that is when its folder is not in
        /// the drawer its state calls for (or is gone).
        /// </summary>
        public bool NeedsCleaning
        {
            get
            {
                var storeCase = Services.StoreService.CurrentStore.Wait().GetDrawer(Id.DrawerId)?.GetCase(Id);
                return storeCase == null || !storeCase.IsStowed();
            }
        }

        /// <summary>
        /// A bundle belongs to this case when its case id is this case's id (ids are equal by
        /// guid).
        /// </summary>
        public bool ContainsBundle(IBundle bundle)
        {
            return bundle != null && Id.Equals(bundle.CaseId);
        }

        /// <summary>
        /// Removes the stored documents of a failed bundle from this case, so the exchange can
        /// continue from the response before it; returns the changed store.
        /// </summary>
        public IStore Repair(IStore dataStore, IBundle bundle)
        {
            return dataStore.GetCase(Id).RemoveBundle(bundle.Id, out var removedDocumentIds).Store;
        }

        public override string ToString()
        {
            return Id.ToString();
        }

        private void OptionallyCompleteCompletionObserver(IEnumerable<CaseReceiver> loadedReceiverFrame)
        {
            // On an empty frame All is true, so completion is ended at once.
            if (loadedReceiverFrame.All(loadedReceiver => loadedReceiver.IsDone))
            {
                CompletionObserver.OnCompleted();
            }
        }
    }
}
