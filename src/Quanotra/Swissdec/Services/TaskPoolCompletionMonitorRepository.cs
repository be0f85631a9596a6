/*
 * Shares one task-pool completion monitor per kind through a keyed repository. Get and Release are
 * meant to be called in pairs by the holders of a monitor. Subscribing attaches the observer to
 * every monitor held at that moment. Dispose disposes all held monitors.
 */
using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Linq;
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Services
{
    public class TaskPoolCompletionMonitorRepository
        : ITaskPoolCompletionMonitorRepository,
          IObservable<Unit>
    {
        public ITaskPoolCompletionMonitor Get
        (
            TaskPoolCompletionMonitorKind? taskPoolCompletionMonitorKind = null
        )
        {
            // A null kind becomes DefaultKind, so null and the default kind share one monitor.
            taskPoolCompletionMonitorKind ??= TaskPoolCompletionMonitor.DefaultKind;

            return repo
                .GetOrAdd
                (
                    taskPoolCompletionMonitorKind.Value,
                    kind => TaskPoolCompletionMonitor.Create(kind)
                );
        }

        public void Release
        (
            ITaskPoolCompletionMonitor monitor
        )
        {
            // Releasing goes by the monitor's Kind, so the argument must not be null.
            repo.Release(monitor.Kind);
        }

        /// <summary>
        /// The monitors are taken as a snapshot, so monitors added later never reach this observer.
        /// With several monitors, the observer receives the notifications of each one, which can
        /// include more than one completion.
        /// </summary>
        public IDisposable Subscribe
        (
            IObserver<Unit> observer
        )
        {
            var monitors = repo.Values;

            if (monitors.Count() == 0)
            {
                // With no monitors, the observer receives OnCompleted at once.
                return Observable.Empty<Unit>().Subscribe(observer);
            }

            // Disposing the result ends the observer's subscription to each monitor.
            return new CompositeDisposable
            (
                monitors.Select
                (
                    monitor => monitor
                        .Subscribe(observer)
                )
            );
        }

        public void Dispose()
        {
            TraceMT.WriteLine(">> TaskPoolCompletionMonitorRepository.Dispose()");
            repo.Values.Dispose();
            TraceMT.WriteLine("<< TaskPoolCompletionMonitorRepository.Dispose()");
        }

        public IEnumerator<ITaskPoolCompletionMonitor> GetEnumerator()
        {
            return repo.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private readonly Repository
        <
            TaskPoolCompletionMonitorKind,
            ITaskPoolCompletionMonitor
        >
        repo = new Repository
        <
            TaskPoolCompletionMonitorKind,
            ITaskPoolCompletionMonitor
        >();
    }
}
