using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The rules the verbs rest on, through sd as a user runs it: help, substitution of a case by
    /// a second create, and harmless mistakes reported with a non-zero exit code.
    /// </summary>
    [Collection("sd")]
    public class RuleTests : IClassFixture<SdServer>
    {
        /// <summary>
        /// Help is checked only for the verbs listed here.
        /// </summary>
        private static readonly string[] Verbs =
            { "open", "close", "create", "delete", "stow", "run", "status", "log", "merge", "notify", "release", "barcode" };

        public RuleTests(SdServer server)
        {
            // The server is shared by the whole class, but each test gets its own cabinet, so no
            // test sees another's cases.
            sd = server.Sd;
            cab = server.NewCabinet();
        }

        [Fact]
        public void HelpOfEachVerbPrintsItsUsageWithoutAServer()
        {
            using (var sd = new Sd())
            {
                // All the help runs go in parallel on one Sd.
                var results = Task.WhenAll(Verbs.Select(verb => Task.Run(() => (Verb: verb, Result: sd.Run(verb, "-h"))))).Result;

                Assert.All(results, r =>
                {
                    // The verb and output form the message, so a failure shows which help broke.
                    Assert.True(r.Result.ExitCode == 0, r.Verb + ": " + r.Result.Output);
                    Assert.Contains("Usage:" + Environment.NewLine + "  sd " + r.Verb + " [OPTIONS]*", r.Result.Output);
                    Assert.Contains("-h, --help", r.Result.Output);
                });
                // Asking for help must never start a server.
                Assert.Empty(sd.Servers());
            }
        }

        [Fact]
        public void SecondCreateOfADeclarationSubstitutesTheFirstCaseUnlessTurnedOff()
        {
            sd.Run("open", "--cab=" + cab, cab);
            sd.Run("create", "--cab=" + cab, "--wait", TestData.DeclarationPath);
            sd.Run("create", "--cab=" + cab, "--wait", TestData.DeclarationPath);
            // An empty --csub turns substitution off for this create only.
            var off = sd.Run("create", "--cab=" + cab, "--wait", "--csub=", TestData.DeclarationPath);
            sd.Run("status", "--cab=" + cab);

            Assert.Equal(0, off.ExitCode);
            // status writes status1.json into the cabinet's folder under sd.Temp, and the cases
            // are keyed here by relative path.
            var cases = JObject.Parse(File.ReadAllText(Path.Combine(sd.Temp, cab, "status1.json")))["Cases"]
                .ToDictionary(c => (string)c["RelativePath"]);
            Assert.Equal(new[] { "active/1", "active/2", "active/3" }, cases.Keys.OrderBy(k => k));
            Assert.Equal("Canceled", (string)cases["active/1"]["StowingDrawer"]);
            // Case 1 was replaced by case 2, so each of its receivers points at case 2's Guid.
            Assert.All(((JObject)cases["active/1"]["Declaration"]["Receivers"]).Properties(),
                r => Assert.Equal((string)cases["active/2"]["Guid"], (string)r.Value["Next"]));
            // The third create did not substitute case 2.
            Assert.NotEqual("Canceled", (string)cases["active/2"]["StowingDrawer"]);
            Assert.All(((JObject)cases["active/2"]["Declaration"]["Receivers"]).Properties(), r => Assert.Null(r.Value["Next"]));
        }

        [Fact]
        public void RefusedDeclarationIsReportedAndTheCabinetGoesOn()
        {
            // This file's root is no declaration.
            File.WriteAllText(Path.Combine(sd.Temp, cab + ".xml"), "<Other/>");
            sd.Run("open", "--cab=" + cab, cab);

            var create = sd.Run("create", "--cab=" + cab, "--wait", cab + ".xml");

            Assert.NotEqual(0, create.ExitCode);
            Assert.Contains("create -- ERROR:", create.Output);
            // The refused create leaves no case folder behind.
            Assert.False(Directory.Exists(Path.Combine(sd.Temp, cab, "active", "1")));
            // The cabinet still takes a valid declaration after the refusal.
            Assert.Equal(0, sd.Run("create", "--cab=" + cab, "--wait", TestData.DeclarationPath).ExitCode);
            Assert.Matches(@"AVS\[2024\]\[#AK1\]\s+active/\d+\s+\(Ready\)", sd.Run("log", "--cab=" + cab).Output);
        }


        [Fact]
        public void ClientBarcodeWithoutAnOutputPathIsReportedNotCrashed()
        {
            using (var sd = new Sd())
            {
                // A format is given but no output path.
                var result = sd.Run("barcode", "-f", "png", Cabinets.SinglePersonDeclarationPath);

                Assert.NotEqual(0, result.ExitCode);
                Assert.Contains("-- ERROR:", result.Output);
                Assert.DoesNotContain("Unhandled Exception", result.Output);
            }
        }

        private readonly Sd sd;
        private readonly string cab;
    }
}
