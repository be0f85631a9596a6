using Alririo.Diagnostics;
using Alririo.Epics;
using Alririo.Net;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Memos;
using Quanotra.Swissdec.Model.Status;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Messages;
using Quanotra.Swissdec.Services;
using Grpc.Core;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using static System.Environment;
using Quanotra.Swissdec.Consumer;
using IMessage = Quanotra.Swissdec.Messages.IMessage;
using Store = Quanotra.Swissdec.Model.Store;
using StoreMemo = Quanotra.Swissdec.Model.Memos.StoreMemo;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// The <c>ElmCabinet</c> class provides the implementation for the <c>Cabinet</c> class
    /// when ELM is involved.
    /// </summary>
    public class ElmCabinet : CommandTarget, ICabinet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElmCabinet"/> class.
        /// </summary>
        /// <param name="id">The cabinet ID.</param>
        /// <param name="serviceRepositories">The service repositories.</param>
        /// <param name="storeRepository">The store repository.</param>
        /// <param name="commandBus">The command bus (or <c>null</c> if it does not exist).</param>
        /// <param name="command">The command or <c>null</c>.</param>
        /// <param name="closeCabinet">A function that is invoked when the cabinet should be closed.</param>
        /// <param name="scheduler">The event scheduler.</param>
        public ElmCabinet(ElmCabinetId id, ISwissdecServicesRepositories serviceRepositories, IStoreRepository storeRepository, ICommandBus commandBus = null, ICommand command = null, Action closeCabinet = null, IScheduler scheduler = null)
            : this(id, id.CreateServices(serviceRepositories, scheduler), storeRepository, commandBus, command, closeCabinet, scheduler)
        {
            // The services are created by this overload, so this cabinet owns them and disposes
            // them with the rest; the other overload leaves disposal of passed-in services to the
            // caller.
            this.disposable.Add(this.Services);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElmCabinet"/> class.
        /// </summary>
        /// <param name="id">The cabinet ID.</param>
        /// <param name="services">The services.</param>
        /// <param name="storeRepository">The store repository.</param>
        /// <param name="commandBus">The command bus (or <c>null</c> if it does not exist).</param>
        /// <param name="command">The command or <c>null</c>.</param>
        /// <param name="closeCabinet">A function that is invoked when the cabinet should be closed.</param>
        /// <param name="scheduler">The event scheduler.</param>
        public ElmCabinet(ElmCabinetId id, IElmServices services, IStoreRepository storeRepository, ICommandBus commandBus = null, ICommand command = null, Action closeCabinet = null, IScheduler scheduler = null)
            : base(commandBus, scheduler)
        {
            // A null scheduler is replaced here, so the consumer pipeline always runs on some
            // scheduler; the base class still receives the original value.
            if (scheduler == null)
            {
                scheduler = TaskPoolScheduler.Default;
            }

            this.Id = id;
            this.Services = services;

            // The store is obtained from the repository for these services and handed back through
            // the composite disposable, so every Get is paired with exactly one Release on
            // Dispose.
            this.Store = storeRepository.Get(this.Services);
            this.StatusGenerator = new StoreStatusGenerator(this.Store.Id);

            // Order matters: Services and Store must be set before RunConsumer, which reads both
            // while building the memo streams and subscribes immediately.
            this.disposable = new CompositeDisposable
            {
                this.StatusGenerator,
                Disposable.Create(() => storeRepository.Release(this.Store)),
                this.RunConsumer(command, closeCabinet, scheduler)
            };
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public ElmCabinetId Id { get; }

        /// <summary>
        /// Gets the services.
        /// </summary>
        public IElmServices Services { get; }

        /// <summary>
        /// Gets the store.
        /// </summary>
        public Store Store { get; }

        /// <summary>
        /// Emits status for the store identified by the store's ID; it is disposed together with
        /// the cabinet.
        /// </summary>
        public StoreStatusGenerator StatusGenerator { get; }

        CabinetId ICabinet.Id => this.Id;

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return $"{nameof(ElmCabinet)}[{this.Id}]";
        }

        /// <summary>
        /// Disposing the composite ends the consumer subscription, which runs Finally and so may
        /// invoke closeCabinet during disposal.
        /// </summary>
        public override void Dispose()
        {
            this.disposable.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Starts streaming store and ping memos to the consumer and returns the handle that stops
        /// it. Without a consumer service the streams are still subscribed, so they run, but their
        /// memos go nowhere and closeCabinet is never invoked.
        /// </summary>
        private IDisposable RunConsumer(ICommand command, Action closeCabinet, IScheduler scheduler)
        {
            var consumerService = this.Services.ConsumerService;
            var hotStoreMemoS = this.GetStoreMemos();
            var coldPingMemoS = this.GetPingMemos();

            // Add debug instrumentation:

            if (Boolean.TryParse(GetEnvironmentVariable("SD_TRACE_GRPC"), out var enableDebug) && enableDebug)
            {
                // Tracing is enabled only when SD_TRACE_GRPC parses as a boolean and is true; any
                // other value, or none, leaves the streams unchanged.
                hotStoreMemoS = hotStoreMemoS.Trace("Consumer.storeMemo", memo => memo.Serialize());
                coldPingMemoS = coldPingMemoS.Trace("Consumer.pingMemo", memo => memo.Serialize());
            }

            if (consumerService == null)
            {
                return new CompositeDisposable
                {
                    hotStoreMemoS.Subscribe(),
                    coldPingMemoS.Subscribe()
                };
            }

            // Every outgoing message is wrapped with this cabinet's reference ID so the consumer
            // can route it; a ConsumerClientStarted message is sent first on the given scheduler.
            var bundleChannel = consumerService.Run(
                new Epic<Bundle<IMessage, IMessage>, IMessage>(
                    inputEvents =>
                    {
                        var coldClientStartedS = Observable.Return(ConsumerClientStarted.Default, scheduler);

                        return Observable.Merge<IMessage>(
                            coldClientStartedS.Select(payload => ElmMessage.Create(this.Id.ReferenceId, payload)),
                            hotStoreMemoS.Select(payload => ElmMessage.Create(this.Id.ReferenceId, payload)),
                            coldPingMemoS.Select(payload => ElmMessage.Create(this.Id.ReferenceId, payload)));
                    }),
                ElmMessageAdapter.Default,
                scheduler);

            // Unexpected errors are reported and turned into completion, so whether the channel
            // ends normally or fails, Finally runs and asks the owner to close the cabinet.
            return bundleChannel
                .Catch<IMessage, Exception>(e => ProcessConsumerError(command, e))
                .Finally(() => closeCabinet?.Invoke())
                .SubscribeOn(scheduler)
                .Subscribe();
        }

        /// <summary>
        /// Initial checking states are skipped and only changes of Status are forwarded; each memo
        /// carries a single state together with the default configuration and version.
        /// </summary>
        private IObservable<PingMemo> GetPingMemos()
        {
            // Periodically check the PIV2 connection state.

            var logicalState = this.Id.DefaultCaseSettings.Configuration;
            var version = this.Id.DefaultCaseSettings.Version;

            return this.Services.GetPivService(logicalState)
                .ConnectionStates
                .SkipWhile(state => state.IsChecking())
                .DistinctUntilChanged(state => state.Status)
                .Select(state => new PingMemo(logicalState, version, EnumerableEx.Return(state)));
        }

        /// <summary>
        /// Store frames are throttled before status is computed, so bursts of changes produce one
        /// status. The first status set is always sent, even when empty, so the client gets an
        /// initial snapshot; later sets are sent only if they contain changes. Publish shares one
        /// subscription between the two branches.
        /// </summary>
        private IObservable<StoreMemo> GetStoreMemos()
        {
            // Observe store changes and convert them to store memos.

            return this.Store
                .ToFrames()
                .Throttle(GrpcSettings.GrpcStoreStatusThrottlingTime)
                .GetStoreStatus(null, null, this.Store.Id)
                .ToChanges()
                .Publish(
                    hotStatusChanges =>
                    hotStatusChanges
                        .FirstAsync()
                        .Merge(hotStatusChanges
                            .Skip(1)
                            .Where(statusChanges => statusChanges.Any())) // skip non-changes
                        .SelectMany(change => change.ToMemos()));
        }

        /// <summary>
        /// RPC and cancellation errors are treated as normal channel shutdown and not reported;
        /// other errors go to the command when there is one, otherwise they are dropped.
        /// </summary>
        private IObservable<IMessage> ProcessConsumerError(ICommand command, Exception e)
        {
            if (e is RpcException || e is OperationCanceledException)
            {
                // Expected error. Do not report it.
            }
            else if (command != null)
            {
                command.RaiseError(this, e);
            }

            return Observable.Empty<IMessage>();
        }

        private readonly CompositeDisposable disposable;
    }
}
