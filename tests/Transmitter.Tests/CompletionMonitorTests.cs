/*
 * Checks the shared task pool completion monitor of StoreServicesRepositories. The repositories
 * observable completes only after every task started on the monitor has ended, whether with a
 * result or with a fault. The monitor is counted by Get and Release, and it cancels the token it
 * handed to a task only when the last reference is released.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alririo.Reactive;
using Quanotra.Swissdec.Services;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The task pool completion monitor as the store services share it: waiting on the
    /// repositories ends when the started tasks end; the monitor lives until its last release.
    /// </summary>
    public class CompletionMonitorTests
    {
        [Fact]
        public void WaitingEndsWhenTheTasksEndAndTheMonitorLivesUntilItsLastRelease()
        {
            using (var repositories = new StoreServicesRepositories())
            {
                var monitors = repositories.TaskPoolCompletionMonitorRepository;
                var monitor = monitors.Get();
                Assert.Same(monitor, monitors.Get(TaskPoolCompletionMonitorKind.Default));

                var gate = new TaskCompletionSource<int>();
                var token = default(CancellationToken);
                // The token is kept so the test can later check when the monitor cancels it; the
                // gate keeps this task running until it is set.
                var result = monitor.StartAsync(ct => { token = ct; return gate.Task; });
                var failed = monitor.StartAsync<int>(ct => Task.FromException<int>(new InvalidOperationException()));

                using (var done = new ManualResetEventSlim())
                using (repositories.Subscribe(_ => { }, () => done.Set()))
                {
                    // While the gate task is unfinished, the subscription must not complete within
                    // 200 ms.
                    Assert.False(done.Wait(200));
                    gate.SetResult(7);
                    Assert.True(done.Wait(5000));
                }
                Assert.Equal(7, result.Wait());
                // The faulted task also ends the wait, and Wait on its result rethrows the
                // InvalidOperationException itself.
                Assert.Throws<InvalidOperationException>(() => failed.Wait());

                // Nothing running: waiting ends at once.
                repositories.LastOrDefaultAsync().Timeout(TimeSpan.FromSeconds(5)).Wait();

                monitors.Release(monitor);
                Assert.Same(monitor, Enumerable.Single(monitors));
                Assert.False(token.IsCancellationRequested);

                monitors.Release(monitor);
                Assert.Empty(monitors);
                // Only the last release cancels the token passed to the started tasks.
                Assert.True(token.IsCancellationRequested);
                Assert.NotSame(monitor, monitors.Get());
            }
        }
    }
}
