/*
 * Bundles an error monitor, a task-pool completion monitor and a store service that uses both. One
 * constructor creates them and disposes them. The other takes shared instances from repositories
 * and releases them. Enumerating yields the three services in a fixed order. Subscribing forwards
 * to the task-pool completion monitor.
 */
using Alririo.Diagnostics;
using Alririo.Grpc.Client;
using Alririo.Linq;
using Alririo.Reactive;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using Quanotra;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Services;

namespace Quanotra.Swissdec.Services
{
    public class StoreServices
        : IStoreServices, IEnumerable<object>
    {
        public StoreServices
        (
            IStoreNodeLocation storeLocation,
            CaseSettings defaultCaseSettings = null,
            TaskPoolCompletionMonitorKind? taskPoolCompletionMonitorKind = null,
            bool stowOnDisposal = false
        )
        {
            // Null settings fall back to CaseSettings.ElmRelease, so DefaultConfiguration always
            // has settings to read.
            DefaultCaseSettings       = defaultCaseSettings ?? CaseSettings.ElmRelease;
            ErrorMonitor              = new ErrorMonitor();
            TaskPoolCompletionMonitor = Alririo.Reactive.TaskPoolCompletionMonitor.Create(taskPoolCompletionMonitorKind);
            // The store service receives both monitors, so they must be assigned first.
            StoreService              = new StoreService(storeLocation, DefaultCaseSettings, ErrorMonitor, TaskPoolCompletionMonitor, stowOnDisposal);

            // The composite disposes in the order listed: the completion monitor, then the store
            // service, then the error monitor.
            disposable = new CompositeDisposable
            (
                TaskPoolCompletionMonitor,
                StoreService,
                ErrorMonitor
            );
        }

        /// <summary>
        /// The settings parameter has no default here, but a null value still falls back to
        /// ElmRelease.
        /// </summary>
        public StoreServices
        (
            IStoreServicesRepositories repositories,
            IStoreNodeLocation storeLocation,
            CaseSettings defaultCaseSettings,
            TaskPoolCompletionMonitorKind? taskPoolCompletionMonitorKind = null,
            bool stowOnDisposal = false
        )
        {
            DefaultCaseSettings       = defaultCaseSettings ?? CaseSettings.ElmRelease;
            ErrorMonitor              = repositories.ErrorMonitorRepository.Get();
            TaskPoolCompletionMonitor = repositories.TaskPoolCompletionMonitorRepository.Get(taskPoolCompletionMonitorKind);
            // The repository receives the monitor kind rather than the monitor instance.
            StoreService              = repositories.StoreServiceRepository.Get
            (
                storeLocation,
                DefaultCaseSettings,
                taskPoolCompletionMonitorKind,
                stowOnDisposal
            );

            // Each instance is released to the repository that supplied it instead of being
            // disposed.
            disposable = new CompositeDisposable
            (
                Disposable.Create(() => repositories.TaskPoolCompletionMonitorRepository.Release(TaskPoolCompletionMonitor)),
                Disposable.Create(() => repositories.StoreServiceRepository.Release(StoreService)),
                Disposable.Create(() => repositories.ErrorMonitorRepository.Release(ErrorMonitor))
            );
        }

        public CaseSettings DefaultCaseSettings { get; }

        public Configuration DefaultConfiguration
        {
            get
            {
                return DefaultCaseSettings.Configuration;
            }
        }

        public IErrorMonitor ErrorMonitor { get; private set; }

        public ITaskPoolCompletionMonitor TaskPoolCompletionMonitor { get; private set; }

        public IStoreService StoreService { get; private set; }

        public void Dispose()
        {
            disposable.Dispose();
        }

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            return TaskPoolCompletionMonitor.Subscribe(observer);
        }

        /// <summary>
        /// Yields exactly the error monitor, the completion monitor and the store service in that
        /// order, without filtering nulls.
        /// </summary>
        public IEnumerator<object> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<object> Items
        {
            get
            {
                yield return ErrorMonitor;
                yield return TaskPoolCompletionMonitor;
                yield return StoreService;
            }
        }

        private readonly IDisposable disposable;
    }
}
