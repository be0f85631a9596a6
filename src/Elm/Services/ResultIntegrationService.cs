/*
 * Provides two ways to mark a case/receiver result as integrated in the store. Auto marks it
 * completed as soon as integration begins. Manual returns a per-id observable from BeginIntegrate
 * and marks the store only when NotifyIntegrated is called. The store's answer is replayed to
 * every subscriber of that observable, and the entry is then removed and disposed. Create picks
 * the variant.
 */
using System;
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Alririo.Reactive.Linq;
using Elm.Storage;

namespace Elm.Services
{
    public partial class ResultIntegrationService
    {
        public static IResultIntegrationService Create(ResultIntegrationServiceKind kind)
        {
            switch (kind)
            {
                case ResultIntegrationServiceKind.Auto:
                    return new Auto();
                case ResultIntegrationServiceKind.Manual:
                    return new Manual();
                default:
                    // Kinds other than Auto and Manual throw.
                    throw new NotImplementedException();
            }
        }


        public class Auto
            : IResultIntegrationService
            , IDisposable
        {
            public ResultIntegrationServiceKind Kind
            {
                get
                {
                    return ResultIntegrationServiceKind.Auto;
                }
            }

            public IObservable<ICaseManifest> BeginIntegrate(IStoreService storeService, CaseReceiverId caseReceiverId)
            {
                // There is no separate confirmation step: the store is told the id is completed as
                // part of beginning integration, so NotifyIntegrated has nothing left to do.
                return storeService
                    .SetCompleted(caseReceiverId)
                    .Trace("ResultIntegrationService[Auto].Integrate");
            }

            public void NotifyIntegrated(IStoreService storeService, CaseReceiverId caseReceiverId)
            {

            }

            public override string ToString()
            {
                return "ResultIntegrationService.Auto";
            }
            public void Dispose()
            {

            }
        }

        public partial class Manual
            : IResultIntegrationService
            , IDisposable
        {
            /// <summary>
            /// The immutable map is swapped atomically through ImmutableInterlocked, so the methods
            /// below take no lock.
            /// </summary>
            private ImmutableDictionary<CaseReceiverId, Instance> instances = ImmutableDictionary<CaseReceiverId, Instance>.Empty; 

            public ResultIntegrationServiceKind Kind
            {
                get
                {
                    return ResultIntegrationServiceKind.Manual;
                }
            }

            public IObservable<ICaseManifest> BeginIntegrate(IStoreService storeService, CaseReceiverId caseReceiverId)
            {
                // Repeated calls for one id return the same Instance. Under contention the factory
                // may run more than once, but only one Instance is stored and returned.
                return ImmutableInterlocked.GetOrAdd(ref instances, caseReceiverId, id => new Instance(id));
            }

            public void NotifyIntegrated(IStoreService storeService, CaseReceiverId caseReceiverId)
            {
                // Ids with no pending instance are ignored.
                if (instances.TryGetValue(caseReceiverId, out var instance))
                {
                    // The callback removes and disposes the instance once the store call completes
                    // or fails, so a later BeginIntegrate for the id starts a fresh Instance.
                    instance.NotifyIntegrated(storeService, () => Dispose(instance.Id));
                }
            }

            public void Dispose()
            {
                // Swapping in an empty map first takes every instance out in one step before any
                // of them is disposed.
                ImmutableInterlocked.Exchange(ref instances, ImmutableDictionary<CaseReceiverId, Instance>.Empty).Values
                    .ForEach(x => x.Dispose());
            }

            public override string ToString()
            {
                return "ResultIntegrationService.Manual";
            }

            private void Dispose(CaseReceiverId instanceId)
            {
                // TryRemove ensures that only the caller that actually removed the instance
                // disposes it.
                if (ImmutableInterlocked.TryRemove(ref instances, instanceId, out var item))
                {
                    item.Dispose();
                }
            }


            public sealed partial class Instance
                : IObservable<ICaseManifest>
                , IDisposable
            {
                public CaseReceiverId Id
                {
                    get;
                }

                public void NotifyIntegrated(IStoreService storeService, Action whenDone)
                {
                    // The store's results flow into the replay subject, so subscribers that joined
                    // at BeginIntegrate, and any that subscribe later, receive the manifest. The
                    // subscription is kept in the composite, so disposing the instance cancels it.
                    var unbinding = storeService
                        .SetCompleted(Id)
                        .OnError(whenDone)
                        .OnCompleted(whenDone)
                        .Trace("ResultIntegrationService[Manual].NotifyIntegrated")
                        .Subscribe(subject);
                    disposable.Add(unbinding);
                }

                public IDisposable Subscribe(IObserver<ICaseManifest> observer)
                {
                    return this.subject.Subscribe(observer);
                }
                public override string ToString()
                {
                    return $"{nameof(ResultIntegrationService)}.{nameof(Manual)}.{nameof(Instance)}[{Id}]";
                }

                public void Dispose()
                {
                    disposable.Dispose();
                }

                private readonly ReplaySubject<ICaseManifest> subject;
                private readonly CompositeDisposable disposable;
            }
        }
    }

}
