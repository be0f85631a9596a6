/*
 * Counts asynchronous functions started through StartAsync and tells subscribers when none is left
 * running. The counter `running`, the list `waiting` and the cancellation source are shared state,
 * guarded by `gate`. StartAsync raises the count before each function starts. Done lowers it when
 * the function throws or its task ends. A subscriber completes at once when the count is zero.
 * Otherwise it is queued until Done brings the count back to zero.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Alririo.Reactive
{
    public sealed class TaskPoolCompletionMonitor : ITaskPoolCompletionMonitor
    {
        public static TaskPoolCompletionMonitorKind DefaultKind => TaskPoolCompletionMonitorKind.Default;

        /// <summary>
        /// A null kind gives a monitor of the <see cref="DefaultKind"/>.
        /// </summary>
        public static ITaskPoolCompletionMonitor Create(TaskPoolCompletionMonitorKind? kind = null)
        {
            return new TaskPoolCompletionMonitor(kind ?? DefaultKind);
        }

        public TaskPoolCompletionMonitorKind Kind { get; }

        public IObservable<TResult> StartAsync<TResult>(Func<CancellationToken, Task<TResult>> functionAsync)
        {
            lock (this.gate)
            {
                // The count rises before the function runs, so a task that ends synchronously
                // cannot bring the count below zero in Done.
                this.running++;
            }

            Task<TResult> task;

            try
            {
                task = functionAsync(this.cancellation.Token);
            }
            catch (Exception e)
            {
                // A synchronous throw still pairs with the increment above, so the count stays
                // balanced.
                this.Done();
                return Observable.Throw<TResult>(e);
            }

            // The count drops once the task has ended, whatever its outcome.
            task.ContinueWith(_ => this.Done(), TaskContinuationOptions.ExecuteSynchronously);

            return task.ToObservable();
        }

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            lock (this.gate)
            {
                if (this.running > 0)
                {
                    this.waiting.Add(observer);

                    // Disposing takes the observer off the list, so it is not completed later.
                    return Disposable.Create(() =>
                    {
                        lock (this.gate)
                        {
                            this.waiting.Remove(observer);
                        }
                    });
                }
            }

            // Runs outside the lock, so observer code never runs while `gate` is held.
            observer.OnCompleted();

            return Disposable.Empty;
        }

        public void Dispose()
        {
            // Cancels the token handed to every started function; waiting observers complete only
            // as those tasks end.
            this.cancellation.Cancel();
        }

        public override string ToString() => $"TaskPoolCompletionMonitor[{this.Kind}]";

        private TaskPoolCompletionMonitor(TaskPoolCompletionMonitorKind kind)
        {
            this.Kind = kind;
        }

        private void Done()
        {
            IObserver<Unit>[] completed;

            lock (this.gate)
            {
                this.running--;

                // Waiters are released only at zero. With two tasks running, the first to end
                // leaves 1 and returns.
                if (this.running > 0 || this.waiting.Count == 0)
                {
                    return;
                }

                // Taking a snapshot and clearing it under the lock lets OnCompleted run unlocked
                // and call back into the monitor without changing the list being walked.
                completed = this.waiting.ToArray();
                this.waiting.Clear();
            }

            foreach (var observer in completed)
            {
                observer.OnCompleted();
            }
        }

        private readonly object gate = new object();
        private readonly List<IObserver<Unit>> waiting = new List<IObserver<Unit>>();
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private int running;
    }
}
