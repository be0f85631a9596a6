using Xunit;

namespace Transmitter.Tests
{
    [Collection("sd")]
    public class StartTests
    {
        [Fact]
        public void UnknownVerbIsRefusedByTheClientWithoutAServer()
        {
            using (var sd = new Sd())
            {
                var result = sd.Run("frobnicate");

                Assert.NotEqual(0, result.ExitCode);
                Assert.Contains("sd -- ERROR: unknown verb 'frobnicate'", result.Output);
                Assert.Contains("Usage:", result.Output);
                Assert.Empty(sd.Servers());
            }
        }

        [Fact]
        public void FirstCallStartsTheServerAndTheNextReusesIt()
        {
            using (var sd = new Sd())
            {
                var first = sd.Run("log", "--cab=nowhere");
                var second = sd.Run("log", "--cab=nowhere");

                Assert.Contains("sd -- Starting server...", first.Output);
                Assert.DoesNotContain("Starting server", second.Output);
                Assert.Contains("log -- ERROR: System.InvalidOperationException: Invalid cabinet reference ID", second.Output);
                Assert.NotEqual(0, second.ExitCode);
                Assert.Single(sd.Servers());
            }
        }
    }
}
