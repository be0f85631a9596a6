using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// Each verb of sd as a user runs it, one test a verb, against the stand-in distributor. The
    /// tests share one server (each with its own cabinets), except open and close, which start
    /// and stop servers.
    /// </summary>
    [Collection("sd")]
    public class VerbTests : IClassFixture<SdServer>
    {
        private static readonly XNamespace Sdc = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationContainer";
        private static readonly XNamespace Sal = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclaration";

        public VerbTests(SdServer server)
        {
            this.server = server;
            sd = server.Sd;
            cab = server.NewCabinet();
        }

        [Fact]
        public void OpenReadsTheCasesOfACabinetFolderInANewServer()
        {
            using (var sd = new Sd())
            {
                Assert.Equal(0, sd.Run("open", "--cab=c1", "cab").ExitCode);
                Assert.Equal(0, sd.Run("create", "--cab=c1", "--wait", TestData.DeclarationPath).ExitCode);
                Assert.Contains("close -- Server stopped.", sd.Run("close", "--cab=c1").Output);
                Assert.True(Cabinets.Until(() => sd.Servers().Length == 0));

                var open = sd.Run("open", "--cab=c1", "cab");
                var log = sd.Run("log", "--cab=c1");

                Assert.Equal(0, open.ExitCode);
                Assert.Contains("sd -- Starting server...", open.Output);
                Assert.Equal(0, log.ExitCode);
                Assert.Matches(@"AVS\[2024\]\[#AK1\]\s+active/1\s+\(Ready\)", log.Output);
            }
        }

        [Fact]
        public void CloseStopsTheServerWithTheLastOpenCabinet()
        {
            using (var sd = new Sd())
            {
                sd.Run("open", "--cab=a", "a");
                sd.Run("open", "--cab=b", "b");

                var first = sd.Run("close", "--cab=a");
                Assert.Equal(0, first.ExitCode);
                Assert.Contains("close -- Completed.", first.Output);
                Assert.Single(sd.Servers());
                Assert.NotEqual(0, sd.Run("log", "--cab=a").ExitCode);

                var last = sd.Run("close", "--cab=b");
                Assert.Contains("close -- Server stopped.", last.Output);
                Assert.True(Cabinets.Until(() => sd.Servers().Length == 0));
            }
        }

        [Fact]
        public void CreateMakesAnActiveCaseWithTheReceiversOfTheDeclaration()
        {
            sd.Run("open", "--cab=" + cab, cab);

            var create = sd.Run("create", "--cab=" + cab, "--wait", TestData.DeclarationPath);

            Assert.Equal(0, create.ExitCode);
            Assert.Contains("create -- Completed.", create.Output);
            var folder = Case("active", 1);
            var manifest = Cabinets.Manifest(folder);
            Assert.Equal("Active", (string)manifest["CaseState"]);
            Assert.Equal(new[] { "AVS[#AK1]:Ready", "LAA[#UVG1]:Ready" },
                manifest["Receivers"].Select(r => (string)r["Id"] + ":" + (string)r["Step"]).OrderBy(s => s));
            Assert.Equal("T1-DECLARATION-1", (string)XDocument.Load(Path.Combine(folder, "dq.xml")).Descendants(Sdc + "RequestID").Single());
        }

        [Fact]
        public void DeleteRemovesTheCaseOfTheGuid()
        {
            sd.Run("open", "--cab=" + cab, cab);
            sd.Run("create", "--cab=" + cab, "--wait", TestData.DeclarationPath);
            var folder = Case("active", 1);
            var guid = (string)Cabinets.Manifest(folder)["CaseGuid"];

            var delete = sd.Run("delete", "--cab=" + cab, "--wait", guid);

            Assert.Equal(0, delete.ExitCode);
            Assert.False(Directory.Exists(folder));
            Assert.DoesNotContain("active/1", sd.Run("log", "--cab=" + cab).Output);
        }

        [Fact]
        public void RunSendsPollsAndStoresTheResultUntilTheCaseIsCompleted()
        {
            sd.Run("open", "--cab=" + cab, cab);
            sd.Run("create", "--cab=" + cab, "--wait", Cabinets.AhvTaxDeclarationPath);

            var run = sd.Run("run", "--cab=" + cab, "--wait");

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("run -- Completed.", run.Output);
            var folder = Case("active", 1);
            var manifest = Cabinets.Manifest(folder);
            Assert.Equal("Completed", (string)manifest["CaseState"]);
            Assert.All(manifest["Receivers"], r => Assert.Equal("Completed", (string)r["Step"]));
            Assert.Equal("DeclareSalaryResponse", XDocument.Load(Path.Combine(folder, "dr.xml")).Root.Name.LocalName);
            Assert.True(File.Exists(Path.Combine(folder, "s1r.xml")));
            var success = XDocument.Load(Path.Combine(folder, "t1rAK1.xml")).Descendants(Sdc + "AHV-AVS").Single().Element(Sdc + "Success");
            Assert.NotNull(success);
            Assert.Equal(new[] { "1", "2", "3" }, success.Descendants(Sal + "EmployeeNumber").Select(e => e.Value));
        }


        [Fact]
        public void StowMovesACompletedCaseIntoTheCompletedDrawer()
        {
            sd.Run("open", "--cab=" + cab, cab);
            sd.Run("create", "--cab=" + cab, "--wait", Cabinets.AhvTaxDeclarationPath);
            sd.Run("run", "--cab=" + cab, "--wait");
            var guid = (string)Cabinets.Manifest(Case("active", 1))["CaseGuid"];

            var stow = sd.Run("stow", "--cab=" + cab);

            Assert.Equal(0, stow.ExitCode);
            var completed = Case("completed", 1);
            Assert.True(Cabinets.Until(() => File.Exists(Path.Combine(completed, "cm.json"))), "no completed/1");
            Assert.Equal(guid, (string)Cabinets.Manifest(completed)["CaseGuid"]);
            Assert.True(File.Exists(Path.Combine(completed, "t1rAK1.xml")));
            Assert.True(Cabinets.Until(() => !Directory.Exists(Case("active", 1))), "active/1 left");
        }

        [Fact]
        public void StatusWritesTheChangesSinceTheLastStatusIntoNumberedFiles()
        {
            sd.Run("open", "--cab=" + cab, cab);
            sd.Run("create", "--cab=" + cab, "--wait", TestData.DeclarationPath);
            var guid = (string)Cabinets.Manifest(Case("active", 1))["CaseGuid"];

            var first = sd.Run("status", "--cab=" + cab);
            var second = sd.Run("status", "--cab=" + cab);

            Assert.Equal(0, first.ExitCode);
            Assert.Contains("status -- Completed.", first.Output);
            var added = JObject.Parse(File.ReadAllText(Path.Combine(sd.Temp, cab, "status1.json")));
            Assert.Equal("Delta", (string)added["Kind"]);
            Assert.Equal(guid, (string)added["AddedCaseGuids"]);
            var entry = added["Cases"].Single();
            Assert.Equal(guid, (string)entry["Guid"]);
            Assert.Equal("active/1", (string)entry["RelativePath"]);
            Assert.Equal("Active", (string)entry["State"]);

            Assert.Equal(0, second.ExitCode);
            var unchanged = JObject.Parse(File.ReadAllText(Path.Combine(sd.Temp, cab, "status2.json")));
            Assert.Null(unchanged["Cases"]);
            Assert.Null(unchanged["AddedCaseGuids"]);
        }

        [Fact]
        public void LogListsEachReceiverOfEachCase()
        {
            sd.Run("open", "--cab=" + cab, cab);
            sd.Run("create", "--cab=" + cab, "--wait", TestData.DeclarationPath);

            var log = sd.Run("log", "--cab=" + cab);

            Assert.Equal(0, log.ExitCode);
            Assert.Contains("log -- Completed.", log.Output);
            Assert.Contains("Debug.V4.DeclareSalary.Test", log.Output);
            Assert.Matches(@"AVS\[2024\]\[#AK1\]\s+active/1\s+\(Ready\)", log.Output);
            Assert.Matches(@"LAA\[2024\]\[#UVG1\]\s+active/1\s+\(Ready\)", log.Output);
        }

        [Fact]
        public void MergeBringsTheCasesOfAnotherCabinetFolderIn()
        {
            var other = server.NewCabinet();
            sd.Run("open", "--cab=" + cab, cab);
            sd.Run("open", "--cab=" + other, other);
            sd.Run("create", "--cab=" + other, "--wait", TestData.DeclarationPath);
            sd.Run("close", "--cab=" + other);
            var guid = (string)Cabinets.Manifest(Path.Combine(sd.Temp, other, "active", "1"))["CaseGuid"];

            var merge = sd.Run("merge", "--cab=" + cab, "--wait", other);

            Assert.Equal(0, merge.ExitCode);
            Assert.Contains("merge -- Completed.", merge.Output);
            Assert.Equal(guid, (string)Cabinets.Manifest(Case("active", 1))["CaseGuid"]);
            Assert.Matches(@"AVS\[2024\]\[#AK1\]\s+active/1\s+\(Ready\)", sd.Run("log", "--cab=" + cab).Output);
        }

        private string Case(string drawer, int number) => Path.Combine(sd.Temp, cab, drawer, number.ToString());

        private readonly SdServer server;
        private readonly Sd sd;
        private readonly string cab;
    }
}
