using System.IO;
using System.Xml.Linq;
using Alririo.ComponentModel;
using Quanotra;
using Quanotra.Swissdec;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The element names of the Swissdec tags per ELM revision, as the XML code of 001 and 002
    /// writes and reads them.
    /// </summary>
    public class ElmTagTests
    {
        private const string Elm4 = "http://www.swissdec.ch/schema/sd/20130514/";
        private const string Elm3 = "http://www.swissdec.ch/schema/sd/20090803/";

        [Fact]
        public void ContainerTagsHaveTheNameAndNamespaceOfTheirRevision()
        {
            Assert.Equal(XName.Get("AHV-AVS", Elm4 + "SalaryDeclarationContainer"), SdcTag.AhvAvs.XName(ElmVersion.V4));
            Assert.Equal(Elm4 + "SalaryDeclarationContainer", XmlNamespaces.Sdc(ElmVersion.V4).NamespaceName);

            // Below revision 3 the container tags have no names at all.
            Assert.False(SdcTag.AhvAvs.HasVersion(ElmVersion.V2));
            Assert.Throws<RTagException>(() => SdcTag.AhvAvs.LocalName(ElmVersion.V2));

            // A tag added in ELM 4.0 has no name in 3.0.
            Assert.False(SdcTag.AhvAvsIdentification.HasVersion(ElmVersion.V3));
            Assert.Equal("AHV-AVS-Identification", SdcTag.AhvAvsIdentification.LocalName(ElmVersion.V4));

            // The namespace of an element gives its version back.
            Assert.Equal(ElmVersion.V4, XmlNamespaces.Version(Elm4 + "SalaryDeclarationContainer"));
            Assert.Equal(ElmVersion.V3, XmlNamespaces.Version(Elm3 + "SalaryDeclarationServiceTypes"));
        }

        [Fact]
        public void ServiceTagsAreReadBackByNameAndNamespace()
        {
            Assert.Equal("DeclareSalaryDeferred", SdstTag.DeclareSalary.LocalName(ElmVersion.V3));
            Assert.Equal("DeclareSalary", SdstTag.DeclareSalary.LocalName(ElmVersion.V4));
            Assert.Equal("GetContributionsFromDeclareSalary", SdstTag.GetResultFromDeclareSalary.LocalName(ElmVersion.V3));

            // "DeclareSalary" is the asynchronous call in ELM 4.0 but the synchronous one in 3.0.
            Assert.Equal(SdstTag.DeclareSalary, XName.Get("DeclareSalary", Elm4 + "SalaryDeclarationServiceTypes").SdstTag());
            Assert.Equal(SdstTag.DeclareSalarySync, XName.Get("DeclareSalary", Elm3 + "SalaryDeclarationServiceTypes").SdstTag());
            Assert.Equal(SdstTag.DeclareSalary, XName.Get("DeclareSalaryDeferred", Elm3 + "SalaryDeclarationServiceTypes").SdstTag());
            Assert.Equal(SdstTag.DeclareSalary, SdstTag.DeclareSalarySync.Base());

            // The name of one tag set in the namespace of another is no tag.
            Assert.Null(XName.Get("DeclareSalary", Elm4 + "SalaryDeclarationContainer").SdstTag());
            Assert.Null(XName.Get("AHV-AVS", Elm4 + "SalaryDeclarationServiceTypes").SdcTag());
            Assert.Equal(SdTag.AhvAvs, XName.Get("AHV-AVS", Elm4 + "SalaryDeclaration").SdTag());

            // The root of the test declaration, as a declaration file is read.
            var root = XDocument.Load(Path.Combine(TestData.Folder, TestData.Declaration)).Root;
            Assert.Equal(SdstTag.DeclareSalary, root.Name.SdstTag());
            Assert.Equal(ElmVersion.V4, root.Version());
        }
    }
}
