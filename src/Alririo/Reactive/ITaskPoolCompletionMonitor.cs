using System;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;

namespace Alririo.Reactive
{
    /// <summary>
    /// Tracks the tasks started through it. Subscribing waits until no started task is running
    /// any more and then completes (at once when none runs). Disposing cancels the token handed to
    /// the running tasks; it does not wait for them, a later subscription does.
    /// </summary>
    public interface ITaskPoolCompletionMonitor : IObservable<Unit>, IDisposable
    {
        TaskPoolCompletionMonitorKind Kind { get; }

        /// <summary>
        /// Starts the task at once with the monitor's cancellation token; the result (or the
        /// failure) of the task is the single element of the returned sequence.
        /// </summary>
        IObservable<TResult> StartAsync<TResult>(Func<CancellationToken, Task<TResult>> functionAsync);
    }
}
