/*
 * Drives cases through the sd command line on one server shared by the class, with each test in a
 * cabinet named fresh by SdServer. The tests then poll the case manifest until a receiver reaches
 * the step they wait for. The release test walks the LAA receiver through release, notify, a
 * posted completion form and a final notify. The other tests check that release is refused without
 * manual completion, and that the AVS receiver completes once its results are marked integrated.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// release and notify on a case that waits for them: the UVG-LAA receiver of the test
    /// declaration needs the company's completion release, and a cabinet with manual result
    /// integration waits to be told that the results are integrated.
    /// </summary>
    [Collection("sd")]
    public class CompletionTests : IClassFixture<SdServer>
    {
        public CompletionTests(SdServer server)
        {
            sd = server.Sd;
            // xUnit makes one instance per test while the server fixture is shared, so each test
            // gets its own cabinet name.
            cab = server.NewCabinet();
        }

        [Fact]
        public void ReleaseAndNotifyCarryACaseThroughItsCompletionRelease()
        {
            sd.Run("open", "--cab=" + cab, "--cr=manual", cab);
            sd.Run("create", "--cab=" + cab, "-k", "s", "--wait", TestData.DeclarationPath);
            sd.Run("run", "--cab=" + cab);
            // The run goes on in the server after the command returns, so the step is polled for
            // up to 120 seconds.
            Assert.True(Cabinets.Until(() => Step("LAA") == "WaitingForCompletionRelease", 120));

            // The target active/1:laa names the drawer, the case number and the receiver.
            var release = sd.Run("release", "--cab=" + cab, "-r", "active/1:laa");
            Assert.Equal(0, release.ExitCode);
            Assert.Equal(0, sd.Run("notify", "--cab=" + cab, "--crs", "active/1:laa").ExitCode);
            sd.Run("status", "--cab=" + cab, "--full", "status.json");
            // The URL is matched with a regex in the full status written to status.json in
            // sd.Temp; if nothing matches, url is empty.
            var url = Regex.Match(File.ReadAllText(Path.Combine(sd.Temp, "status.json")), "\"CompletionUrl\": \"([^\"]+)\"").Groups[1].Value;
            using (var client = new WebClient())
                client.UploadString(url, "release=1");
            sd.Run("notify", "--cab=" + cab, "--rsm", "active/1:laa");
            Assert.True(Cabinets.Until(() => Step("LAA") == "WaitingForManualCompletionRelease", 120));
            sd.Run("notify", "--cab=" + cab, "--crc", "active/1:laa");

            Assert.True(Cabinets.Until(() => (string)Manifest()["CaseState"] == "Completed", 60));
            Assert.All(Manifest()["Receivers"], r => Assert.Equal("Completed", (string)r["Step"]));
        }

        [Fact]
        public void ReleaseNeedsACabinetWithManualCompletion()
        {
            sd.Run("open", "--cab=" + cab, cab);

            var release = sd.Run("release", "--cab=" + cab, "-r", "active/1:laa");

            Assert.NotEqual(0, release.ExitCode);
            Assert.Contains("release -- ERROR: Invalid completion release service type", release.Output);
        }

        [Fact]
        public void NotifyMarksTheResultsIntegratedInACabinetWithManualIntegration()
        {
            sd.Run("open", "--cab=" + cab, "--ri=manual", cab);
            sd.Run("create", "--cab=" + cab, "--wait", Cabinets.AhvTaxDeclarationPath);
            sd.Run("run", "--cab=" + cab);
            Assert.True(Cabinets.Until(() => Step("AVS") == "WaitingForResultIntegration", 120));

            Assert.Equal(0, sd.Run("notify", "--cab=" + cab, "--ri", "active/1:avs").ExitCode);

            Assert.True(Cabinets.Until(() => Step("AVS") == "Completed", 60));
        }

        private JObject Manifest()
        {
            // The server rewrites the file while the case moves on: a read in between finds nothing.
            try { return Cabinets.Manifest(Path.Combine(sd.Temp, cab, "active", "1")); }
            catch (System.Exception e) when (e is IOException || e is Newtonsoft.Json.JsonException) { return new JObject(); }
        }

        private string Step(string domain)
        {
            // This is null when the manifest read failed or no receiver id starts with the domain,
            // so Until keeps polling.
            return (string)Manifest()["Receivers"]?.FirstOrDefault(r => ((string)r["Id"]).StartsWith(domain))?["Step"];
        }

        private readonly Sd sd;
        private readonly string cab;
    }
}
