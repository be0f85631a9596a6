using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The ELM 4.0 test declaration read into the 002 model, written out as the requests the code
    /// builds, rejected when a required part is missing, and the receiver rules the jobs rest on.
    /// </summary>
    public class DeclarationModelTests
    {
        private static readonly XNamespace Sdst = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationServiceTypes";
        private static readonly XNamespace Sdc = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationContainer";

        [Fact]
        public void DeclarationIsReadAndWrittenOutAsTheDeclareAndStatusRequests()
        {
            // As `sd create` reads it: all receivers, the test flag as the file has it.
            var request = SendRequest.Extract(TestData.DeclarationPath);

            var declare = Assert.IsType<DeclareSalaryRequest>(request);
            Assert.Equal(ElmVersion.V4, declare.Version);
            Assert.True(declare.IsTestCase);
            Assert.Equal("T1-DECLARATION-1", declare.Id);
            Assert.Equal(new[] { "Muster", "Beispiel", "Probe" }, declare.Staff.Select(p => p.Particulars.Lastname));
            Assert.Equal(new[] { "AVS[#AK1]", "LAA[#UVG1]" }, declare.ReceiverReferences.Select(r => r.ReferenceId.DisplayName));

            // Written out and read back through the factory, which validates against the schemas.
            var written = ServiceMessageFactory.Parse<DeclareSalaryRequest>(declare.AsText());
            Assert.Equal(Sdst + "DeclareSalary", written.Document.Root.Name);
            Assert.Equal(3, written.Staff.Count());
            Assert.Equal("6000.00", written.Document.Descendants().First(e => e.Name.LocalName == "AHV-AVS-Income").Value);

            // The status poll the code builds from the request context and a job key.
            var status = new GetStatusFromDeclareSalaryRequest(declare.RequestContext, "JK-4711");
            var statusRead = ServiceMessageFactory.Parse<GetStatusFromDeclareSalaryRequest>(status.AsText());
            Assert.Equal(Sdst + "GetStatusFromDeclareSalary", statusRead.Document.Root.Name);
            Assert.Equal("JK-4711", statusRead.JobKey);
            Assert.Equal("T1-DECLARATION-1", statusRead.RequestContext.RequestId);
            Assert.Equal(new[] { Sdc + "RequestContext", Sdc + "JobKey" }, statusRead.Document.Root.Elements().Select(e => e.Name));
        }

        [Fact]
        public void DeclarationWithoutARequiredPartIsRejected()
        {
            var document = XDocument.Load(TestData.DeclarationPath);
            document.Root.Element(Sdc + "Job").Remove();

            var e = Assert.Throws<MessageTamperedException>(() => ServiceMessageFactory.Parse<DeclareSalaryRequest>(document.ToString()));
            Assert.IsAssignableFrom<XmlSchemaException>(e.InnerException);

            // Text that is no XML, and a root that is no ELM message, are refused as tampered too.
            Assert.Throws<MessageTamperedException>(() => ServiceMessageFactory.Parse<DeclareSalaryRequest>("<DeclareSalary"));
            Assert.Throws<MessageTamperedException>(() => ServiceMessageFactory.Parse<DeclareSalaryRequest>("<Declaration/>"));
        }

        [Fact]
        public void ExtractKeepsOnlyTheChosenReceiversAndTheirPersons()
        {
            var full = SendRequest.Extract(TestData.DeclarationPath);

            var ahv = SendRequest.Extract(TestData.DeclarationPath, false, new[] { DomainId.AhvAvs });
            Assert.Equal(new[] { "AVS[#AK1]" }, ahv.ReceiverReferences.Select(r => r.ReferenceId.DisplayName));
            Assert.False(ahv.IsTestCase);
            Assert.All(ahv.Staff, p => Assert.Equal(new[] { DomainId.AhvAvs }, p.AllSalaries.Select(s => s.ReferenceId.DomainId)));
            var counters = ahv.SalaryDeclaration.Company.SalaryCounters;
            Assert.Equal(3, counters.NumberOfAhvAvsSalaryTags);
            Assert.Equal(0, counters.NumberOfUvgLaaSalaryTags);

            // A person filter drops the others; the source request keeps everything.
            var one = full.Extract(extractPersonPredicate: p => p.Particulars.EmployeeNumber == "2");
            Assert.Equal(new[] { "Beispiel" }, one.Staff.Select(p => p.Particulars.Lastname));
            Assert.Equal(1, one.SalaryDeclaration.Company.SalaryCounters.NumberOfUvgLaaSalaryTags);
            Assert.Equal(3, full.Staff.Count());

            // No receiver of the declaration chosen: nothing to extract.
            Assert.Null(SendRequest.Extract(TestData.DeclarationPath, null, new[] { DomainId.BvgLpp }));
        }

        [Fact]
        public void ReceiversAreFoundWithTheirInstitutionsAndOnlyProcessedOnesAreSent()
        {
            var request = SendRequest.Extract(TestData.DeclarationPath);

            var ahv = Assert.IsAssignableFrom<IAhvAvsInstance>(request.GetReceiverInstanceByReference(ReceiverId.Parse("AVS[#AK1]")));
            Assert.Equal("002.000", ahv.AkCcBranchNumber);
            Assert.Equal("100-2000.1", ahv.AkCcCustomerNumber);
            var uvg = Assert.IsAssignableFrom<IUvgLaaInstance>(request.GetReceiverInstanceByReference(ReceiverId.Parse("LAA[#UVG1]")));
            Assert.Equal("S1000", uvg.InsuranceId);
            Assert.Equal("4711-01", uvg.ContractIdentity);
            Assert.Null(request.GetReceiverInstanceByReference(ReceiverId.Parse("AVS[#AK2]")));

            // Each instance is accounted for the declaration's period.
            Assert.Equal(2, request.GetReceiverAccountingPeriods().Count());

            // A receiver switched off is no longer sent: enumeration and the references to send skip it.
            var ahvOnly = request.SetProcessByDistributor(r => r.DomainId == DomainId.AhvAvs);
            Assert.NotSame(request, ahvOnly);
            Assert.Equal(new[] { DomainId.AhvAvs }, ahvOnly.Select(i => i.DomainId));
            Assert.Equal(new[] { DomainId.AhvAvs }, ahvOnly.ReceiverReferences.Select(r => r.DomainId));
            Assert.Equal(2, request.Count());
        }
    }
}
