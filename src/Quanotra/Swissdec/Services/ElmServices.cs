/*
 * Adds the services of one ELM session to SwissdecServices: polling, completion, result
 * integration, error and task-pool monitoring, storage, and EIV services per configuration. One
 * constructor creates each service and disposes it. The other takes shared instances from
 * repositories and releases them. Both hand their teardown to the base class through DeferDispose.
 * EIV services are created lazily on first request. Subscribing forwards to the task-pool
 * completion monitor.
 */
using Alririo.Collections.Generic;
using Alririo.Grpc;
using Alririo.Grpc.Client;
using Alririo.Linq;
using Alririo.Reactive;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Quanotra;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Services
{
    public class ElmServices
        : SwissdecServices,
          IElmServices
    {
        /// <summary>
        /// Completion defaults to Manual, so sessions run only after NotifySessionStarted.
        /// </summary>
        public ElmServices
        (
            IStoreNodeLocation storeLocation,
            IScheduler scheduler = null,
            CaseSettings defaultCaseSettings = null,
            IConsumerService consumerService = null,
            CompletionKind completionKind = CompletionKind.Manual,
            ResultIntegrationServiceKind resultIntegrationServiceKind = ResultIntegrationServiceKind.Auto,
            TaskPoolCompletionMonitorKind? taskPoolCompletionMonitorKind = null,
            bool instantiateCantonsOfTaxation = true,
            bool stowOnDisposal = false
        )
            : base
            (
                scheduler,
                defaultCaseSettings,
                consumerService
            )
        {
            PollingService            = new PollingService();
            CompletionService         = new CompletionService(completionKind);
            ResultIntegrationService  = Quanotra.Swissdec.Services.ResultIntegrationService.Create(resultIntegrationServiceKind);
            ErrorMonitor              = new ErrorMonitor();
            TaskPoolCompletionMonitor = Alririo.Reactive.TaskPoolCompletionMonitor.Create(taskPoolCompletionMonitorKind);
            // ErrorMonitor and TaskPoolCompletionMonitor are passed into the store service, so
            // they must be assigned above this line.
            StoreService              = new StoreService(storeLocation, DefaultCaseSettings, ErrorMonitor, TaskPoolCompletionMonitor, stowOnDisposal);
            // Keeping the factory in a field lets GetEivService work the same way for both
            // constructors.
            eivServiceFactory         = id  => new EivService(id);
            InstantiateCantonsOfTaxation = instantiateCantonsOfTaxation;

            // The composite disposes its items in order, so the EIV services are disposed before
            // their map is cleared. PollingService is always created here, so it is disposed in
            // both constructors.
            DeferDispose(new CompositeDisposable
            (
                PollingService,
                CompletionService,
                ResultIntegrationService,
                TaskPoolCompletionMonitor,
                StoreService,
                ErrorMonitor,
                Disposable.Create
                (
                    () => eivServices
                        .Values
                        .ForEach
                        (
                            eivService => eivService.Dispose()
                        )
                ),
                Disposable.Create
                (
                    () => eivServices.Clear()
                )
            ));
        }

        public ElmServices
        (
            ISwissdecServicesRepositories repositories,
            IStoreNodeLocation storeLocation,
            IScheduler scheduler = null,
            CaseSettings defaultCaseSettings = null,
            ConsumerKind consumerKind = ConsumerKind.Registered,
            Uri consumerServiceUri = null,
            CompletionKind completionServiceKind = CompletionKind.Manual,
            ResultIntegrationServiceKind resultIntegrationServiceKind = ResultIntegrationServiceKind.Auto,
            TaskPoolCompletionMonitorKind? taskPoolCompletionMonitorKind = null,
            bool instantiateCantonsOfTaxation = true,
            bool stowOnDisposal = false
        )
            : base
            (
                repositories,
                scheduler,
                defaultCaseSettings,
                consumerKind,
                consumerServiceUri
            )
        {
            PollingService            = new PollingService();
            // Each service taken from a repository is paired with a Release in the disposal below,
            // instead of being disposed, because other holders may share it.
            CompletionService         = repositories.CompletionServiceRepository.Get(completionServiceKind);
            ResultIntegrationService  = repositories.ResultIntegrationServiceRepository.Get(resultIntegrationServiceKind);
            ErrorMonitor              = repositories.ErrorMonitorRepository.Get();
            TaskPoolCompletionMonitor = repositories.TaskPoolCompletionMonitorRepository.Get(taskPoolCompletionMonitorKind);
            // This repository receives the monitor kind rather than the monitor instances used by
            // the first constructor.
            StoreService              = repositories.StoreServiceRepository.Get
            (
                storeLocation,
                DefaultCaseSettings,
                taskPoolCompletionMonitorKind,
                stowOnDisposal
            );
            // Each EIV service obtained here is released to the same repository at disposal.
            eivServiceFactory            = id  => repositories.EivServiceRepository.Get(id);
            InstantiateCantonsOfTaxation = instantiateCantonsOfTaxation;

            DeferDispose(new CompositeDisposable
            (
                PollingService,
                Disposable.Create(() => repositories.CompletionServiceRepository.Release(CompletionService)),
                Disposable.Create(() => repositories.ResultIntegrationServiceRepository.Release(ResultIntegrationService)),
                Disposable.Create(() => repositories.TaskPoolCompletionMonitorRepository.Release(TaskPoolCompletionMonitor)),
                Disposable.Create(() => repositories.StoreServiceRepository.Release(StoreService)),
                Disposable.Create(() => repositories.ErrorMonitorRepository.Release(ErrorMonitor)),
                Disposable.Create
                (
                    () => eivServices
                        .Values
                        .ForEach
                        (
                            eivService => repositories.EivServiceRepository.Release(eivService)
                        )
                ),
                Disposable.Create
                (
                    () => eivServices.Clear()
                )
            ));
        }

        public bool InstantiateCantonsOfTaxation { get; }

        public IPollingService PollingService { get; }

        public ICompletionService CompletionService { get; }

        public IResultIntegrationService ResultIntegrationService { get; }

        public IErrorMonitor ErrorMonitor { get; }

        public ITaskPoolCompletionMonitor TaskPoolCompletionMonitor { get; }

        public IStoreService StoreService { get; }

        public IPaulService PaulService { get; }

        /// <summary>
        /// The first request for a configuration id creates the service through the factory and
        /// stores it. Later requests return the same instance.
        /// </summary>
        public IEivService GetEivService(ConfigurationId configurationId)
        {
            return eivServices.GetOrAdd(configurationId, eivServiceFactory);
        }

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            return TaskPoolCompletionMonitor.Subscribe(observer);
        }

        /// <summary>
        /// Extends the base items with this class's services and every EIV service created so far,
        /// with null entries filtered out.
        /// </summary>
        protected override IEnumerable<object> Items
        {
            get
            {
                return
                (
                    base.Items
                        .Concat
                        (
                            new object[]
                            {
                                PollingService,
                                ResultIntegrationService,
                                ErrorMonitor,
                                TaskPoolCompletionMonitor,
                                StoreService,
                            }
                        )
                        .Concat
                        (
                            eivServices.Values
                        )
                        .NonNull()
                );
            }
        }

        private readonly Func<ConfigurationId, IEivService> eivServiceFactory;
        /// <summary>
        /// Shared by GetEivService, Items and the disposal actions of both constructors.
        /// </summary>
        private readonly Dictionary<ConfigurationId, IEivService> eivServices = new Dictionary<ConfigurationId, IEivService>();
    }
}
