using System;
using System.Threading.Tasks;
using Quanotra.Swissdec.Services;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The error monitor whose bundle errors the store repairs: removing one error keeps the others.
    /// </summary>
    public class ErrorMonitorTests
    {
        [Fact]
        public void RemovingAnErrorKeepsTheOthersQueued()
        {
            using (var monitor = new ErrorMonitor())
            {
                var first = new InvalidOperationException("first");
                var second = new InvalidOperationException("second");
                monitor.OnNext(first);
                monitor.OnNext(second);

                var removed = Task.Run(() => monitor.Remove(first));

                Assert.True(removed.Wait(TimeSpan.FromSeconds(10)) && removed.Result);
                Assert.Equal(new[] { second }, monitor.Clear());
            }
        }
    }
}
