using Alririo;
using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Net;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Messages;
using Quanotra.Swissdec.Services;
using Grpc.Core;
using Quanotra.Swissdec.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Holds ELM and KLE cabinets in separate repositories keyed by reference ID, so the same
    /// reference ID may be used once in each. Enumerating it as ICabinet yields ELM cabinets first,
    /// then KLE ones.
    /// </summary>
    public class Engine : CommandTarget, IEnumerable<ICabinet>, IEnumerable<ElmCabinet>, IEnumerable<KleCabinet>
    {
        /// <summary>
        /// The application is needed for ConnectConsumer and for ExitIfEmpty; without it,
        /// ExitIfEmpty never exits.
        /// </summary>
        public Engine(IApplication application, ISwissdecServicesRepositories repositories, ICommandBus commandBus, IScheduler commandScheduler)
            : this(repositories, commandBus, commandScheduler)
        {
            this.Application = application;
        }

        public Engine(ISwissdecServicesRepositories repositories, ICommandBus commandBus, IScheduler commandScheduler)
            : base(commandBus, commandScheduler)
        {
            this.serviceRepositories = repositories;
            this.disposable = new CompositeDisposable(this.elmCabinets, this.kleCabinets);
        }

        /// <summary>
        /// Gets the Swiss Transmitter application.
        /// </summary>
        public IApplication Application { get; }

        /// <summary>
        /// Pings the specified Swissdec gateway.
        /// </summary>
        /// <param name="configuration">The configuration to use for PIV2 connection.</param>
        /// <param name="version">The configuration version.</param>
        /// <param name="trigger">The trigger.</param>
        /// <param name="delay">The delay between unit emission and connection state notification.</param>
        /// <returns>Successive connection states.</returns>
        public IObservable<IConnectionState> Ping(
            Configuration configuration,
            decimal? version = null,
            IObservable<Unit> trigger = null,
            TimeSpan delay = default(TimeSpan))
        {
            return this.Ping(new ConfigurationId(configuration, version), trigger, delay);
        }

        /// <summary>
        /// Pings the specified Swissdec gateway.
        /// </summary>
        /// <param name="configurationId">The configuration ID to use for PIV2 connection.</param>
        /// <param name="pingTrigger">The trigger.</param>
        /// <param name="delay">The delay between unit emission and connection state notification.</param>
        /// <returns>Successive connection states.</returns>
        public IObservable<IConnectionState> Ping(ConfigurationId configurationId, IObservable<Unit> pingTrigger = null, TimeSpan delay = default(TimeSpan))
        {
            // Without a trigger the gateway is pinged once.
            pingTrigger = pingTrigger ?? Observable.Return(Unit.Default);

            var pivService = this.GetPivService(configurationId);
            var pingS = pivService.Ping(pingTrigger, delay);

            // The PIV service is fetched from the repository eagerly, but the release is tied to
            // the subscription, so the service is released when the caller's subscription ends. A
            // returned observable that is never subscribed keeps its repository reference.
            return Observable.Using(
                () => this.GetReleaser(pivService),
                disposable => pingS);
        }

        /// <summary>
        /// Begins checking interoperability with the specified Swissdec gateway.
        /// </summary>
        /// <param name="configuration">The logical configuration to check interoperability with.</param>
        /// <param name="version">The configuration version.</param>
        /// <param name="secondOperand">The second operand.</param>
        /// <param name="delay">The delay between unit emission and connection state notification.</param>
        /// <returns>Successive check interoperability states.</returns>
        public IObservable<ICheckInteropState> CheckInterop(Configuration configuration, decimal? version = null, decimal? secondOperand = null, TimeSpan delay = default(TimeSpan))
        {
            var configurationId = new ConfigurationId(configuration, version);
            return this.CheckInterop(configurationId, secondOperand, delay);
        }

        /// <summary>
        /// Begins checking interoperability with the specified configuration ID by querying the associated Swissdec gateway.
        /// </summary>
        /// <param name="configurationId">The configuration ID.</param>
        /// <param name="secondOperand">The second operand.</param>
        /// <param name="delay">The delay between unit emission and connection state notification.</param>
        /// <returns>Successive check interoperability states.</returns>
        public IObservable<ICheckInteropState> CheckInterop(ConfigurationId configurationId, decimal? secondOperand = null, TimeSpan delay = default(TimeSpan))
        {
            var pivService = this.GetPivService(configurationId);
            var checkInteropS = pivService.CheckInterop(delay, secondOperand);

            return Observable.Using(
                () => this.GetReleaser(pivService),
                disposable => checkInteropS);
        }

        /// <summary>
        /// Connects this cabinet to the specified Swissdec consumer.
        /// </summary>
        /// <param name="consumerInfo">The consumer info.</param>
        /// <param name="consumerUri">The consumer URI.</param>
        public void ConnectConsumer(ConsumerInfo consumerInfo, Uri consumerUri)
        {
            var consumerRegistrar = new ConsumerRegistrar(this.serviceRepositories, consumerInfo, consumerUri);
            // The registrar lives as long as the engine and is disposed with it.
            this.disposable.Add(consumerRegistrar);
            // The dispatcher listens on the port of the application URI, so Application must not
            // be null here.
            consumerRegistrar.ConsumerService.CreateDispatcher(this.Application.Uri.Port);
        }

        /// <summary>
        /// Opens the cabinet with the specified ID. The cabinet is reference counted.
        /// </summary>
        /// <param name="cabId">The cabinet ID.</param>
        /// <param name="command">The command or <c>null</c>.</param>
        /// <param name="scheduler">The optional scheduler.</param>
        /// <returns>The cabinet.</returns>
        public ElmCabinet OpenElmCabinet(ElmCabinetId cabId, ICommand command = null, IScheduler scheduler = null)
        {
            var referenceId = cabId.ReferenceId;
            CheckCabinetReferenceId(referenceId);
            // The same reference ID returns the existing cabinet; the factory runs only for a new
            // one, so command and scheduler apply only to the first opening. The reference ID may
            // only be reused with an equal cabinet ID.
            var cabinet = this.elmCabinets.GetOrAdd(referenceId, _ => this.CreateElmCabinet(cabId, referenceId, command, scheduler));
            if (!cabId.Equals(cabinet.Id))
            {
                throw new InvalidOperationException("Cabinet reference ID already used");
            }

            return cabinet;
        }

        /// <summary>
        /// Opens an existing cabinet with the specified ID. No ref counting.
        /// </summary>
        /// <param name="referenceId">The cabinet's reference ID.</param>
        /// <returns>The cabinet.</returns>
        public ElmCabinet OpenElmCabinet(string referenceId)
        {
            CheckCabinetReferenceId(referenceId);
            // Only returns a cabinet that is already open; it never creates one.
            return this.elmCabinets.TryGetValue(referenceId, out var cabinet) ? cabinet : throw new InvalidOperationException("Invalid cabinet reference ID");
        }

        /// <summary>
        /// Opens the cabinet with the specified ID. The cabinet is reference counted.
        /// </summary>
        /// <param name="cabId">The cabinet ID.</param>
        /// <param name="command">The command or <c>null</c>.</param>
        /// <param name="scheduler">The optional scheduler.</param>
        /// <returns>The cabinet.</returns>
        public KleCabinet OpenKleCabinet(KleCabinetId cabId, ICommand command = null, IScheduler scheduler = null)
        {
            var referenceId = cabId.ReferenceId;
            CheckCabinetReferenceId(referenceId);
            // Same rules as for ELM cabinets, but in a separate repository.
            var cabinet = this.kleCabinets.GetOrAdd(referenceId, _ => this.CreateKleCabinet(cabId, referenceId, command, scheduler));
            if (!cabId.Equals(cabinet.Id))
            {
                throw new InvalidOperationException("Cabinet reference ID already used");
            }

            return cabinet;
        }

        /// <summary>
        /// Opens an existing cabinet with the specified ID. No ref counting.
        /// </summary>
        /// <param name="referenceId">The cabinet's reference ID.</param>
        /// <returns>The cabinet.</returns>
        public KleCabinet OpenKleCabinet(string referenceId)
        {
            CheckCabinetReferenceId(referenceId);
            return this.kleCabinets.TryGetValue(referenceId, out var cabinet) ? cabinet : throw new InvalidOperationException("Invalid cabinet reference ID");
        }

        /// <summary>
        /// Closes the specified ELM cabinet.
        /// </summary>
        /// <param name="referenceId">The cabinet's reference ID.</param>
        public void CloseElmCabinet(string referenceId)
        {
            CheckCabinetReferenceId(referenceId);
            // Release decrements the count of the cabinet; it is removed and disposed only when
            // the last opener releases it.
            this.elmCabinets.Release(referenceId);
        }

        /// <summary>
        /// Closes the specified KLE cabinet.
        /// </summary>
        /// <param name="referenceId">The cabinet's reference ID.</param>
        public void CloseKleCabinet(string referenceId)
        {
            CheckCabinetReferenceId(referenceId);
            this.kleCabinets.Release(referenceId);
        }

        /// <summary>
        /// Exits the application if there is no opened cabinet left.
        /// </summary>
        public void ExitIfEmpty()
        {
            // The exiting event is published before the application exits.
            this.ExitIfEmpty(() => this.EventBus.OnNext(new ApplicationExitingEvent(this)));
        }

        /// <summary>
        /// Exits the application if there is no opened cabinet left.
        /// </summary>
        /// <param name="ifEmpty">The action to execute before exiting if the engine cabinets are empty.</param>
        public void ExitIfEmpty(Action ifEmpty)
        {
            // Exit happens only with an application and with both repositories empty; Exit runs
            // even if ifEmpty throws.
            if (this.Application != null && this.elmCabinets.Count == 0 && this.kleCabinets.Count == 0)
            {
                try
                {
                    ifEmpty?.Invoke();
                }
                finally
                {
                    this.Application.Exit();
                }
            }
        }

        public IEnumerator<ICabinet> GetEnumerator()
        {
            return this.elmCabinets.Values.Cast<ICabinet>().Concat(this.kleCabinets.Values).GetEnumerator();
        }

        IEnumerator<ElmCabinet> IEnumerable<ElmCabinet>.GetEnumerator()
        {
            return this.elmCabinets.GetEnumerator();
        }

        IEnumerator<KleCabinet> IEnumerable<KleCabinet>.GetEnumerator()
        {
            return this.kleCabinets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public override void Dispose()
        {
            TraceMT.WriteLine(">> Engine.Dispose()");

            // Cabinets and consumer registrars are disposed before the store and service
            // repositories they draw from.
            this.disposable.Dispose();
            this.storeRepository.Dispose();
            this.serviceRepositories.Dispose();
            base.Dispose();

            TraceMT.WriteLine("<< Engine.Dispose()");
        }

        #region Private Members

        private static void CheckCabinetReferenceId(string referenceId)
        {
            if (string.IsNullOrEmpty(referenceId))
            {
                throw new InvalidOperationException("Missing cabinet reference ID");
            }
        }

        private ElmCabinet CreateElmCabinet(ElmCabinetId elmCabId, string referenceId, ICommand command, IScheduler scheduler)
        {
            var services = elmCabId.CreateServices(this.serviceRepositories, scheduler);
            // The services are owned by the engine, not by the cabinet, which is built with the
            // overload that does not dispose them.
            this.disposable.Add(services);
            // When the consumer channel ends, the cabinet releases its own reference and the
            // engine may exit.
            var cabinet = new ElmCabinet(elmCabId, services, this.storeRepository, this.CommandBus, command: command, closeCabinet: () => this.CloseElmCabinetAndExitIfEmpty(referenceId), scheduler: scheduler);
            return cabinet;
        }

        private KleCabinet CreateKleCabinet(KleCabinetId kleCabId, string referenceId, ICommand command, IScheduler scheduler)
        {
            var services = kleCabId.CreateServices(this.serviceRepositories, scheduler);
            this.disposable.Add(services);
            var cabinet = new KleCabinet(kleCabId, services, this.CommandBus, command: command, closeCabinet: () => this.CloseKleCabinetAndExitIfEmpty(referenceId), scheduler: scheduler);
            return cabinet;
        }

        private void CloseElmCabinetAndExitIfEmpty(string referenceId)
        {
            this.CloseElmCabinet(referenceId);
            this.ExitIfEmpty();
        }

        private void CloseKleCabinetAndExitIfEmpty(string referenceId)
        {
            this.CloseKleCabinet(referenceId);
            this.ExitIfEmpty();
        }

        /// <summary>
        /// Every Get must be balanced by a Release through GetReleaser.
        /// </summary>
        private IPivService2 GetPivService(ConfigurationId configurationId)
        {
            return this.serviceRepositories.PivService2Repository.Get(configurationId, null);
        }

        private IDisposable GetReleaser(IPivService2 pivService)
        {
            return Disposable.Create(() => this.serviceRepositories.PivService2Repository.Release(pivService));
        }

        #endregion

        private readonly ISwissdecServicesRepositories serviceRepositories;

        private readonly IStoreRepository storeRepository = new StoreRepository();

        private readonly CompositeDisposable disposable;

        /// <summary>
        /// Both repositories are disposed through the composite disposable created in the
        /// constructor.
        /// </summary>
        private readonly Repository<string, ElmCabinet> elmCabinets = new Repository<string, ElmCabinet>();
        private readonly Repository<string, KleCabinet> kleCabinets = new Repository<string, KleCabinet>();
    }
}
