using System.Linq;
using Quanotra.Swissdec;
using Xunit;

namespace Transmitter.Tests
{
    public class ReceiverIdTests
    {
        [Fact]
        public void InstanceNamesAreCanonical()
        {
            // Leading zeros and trailing ".0" parts go; the separators go too.
            Assert.Equal("12", ReceiverId.CanonicalizeInstanceName("012.0.0"));
            Assert.Equal("12", ReceiverId.CanonicalizeInstanceName("1-02"));
            Assert.Equal("1002", ReceiverId.CanonicalizeInstanceName("100.2"));
            Assert.Equal("#AK1", ReceiverId.CanonicalizeInstanceName("#AK1"));

            // Several atoms are joined with "&"; missing ones are left out.
            Assert.Equal("100&7", ReceiverId.CanonicalizeInstanceName("100", null, "", "007.0"));
        }

        [Fact]
        public void ReceiverIdsAreParsedByAnyNameOfTheirDomain()
        {
            // The short name (revision 0 of the tag) is what the case manifests write.
            var id = ReceiverId.Parse("AVS[#AK1]");

            Assert.Equal(DomainId.AhvAvs, id.DomainId);
            Assert.Equal("#AK1", id.InstanceName);
            Assert.Equal("AVS[#AK1]", id.DisplayName);
            Assert.Equal(DomainId.AhvAvs, ReceiverId.Parse("AHV-AVS[#AK1]").DomainId);
            Assert.Equal("LAA[#UVG1]", ReceiverId.Parse("UVG-LAA[#UVG1]").DisplayName);

            // Without an instance the id stands for every instance of its domain.
            Assert.Equal(new ReceiverId(DomainId.AhvAvs), id);
            Assert.NotEqual(ReceiverId.Parse("AVS[#AK2]"), id);

            // Loosely equal ids hash alike; within a domain the ids sort by instance, the bare id first.
            Assert.Equal(ReceiverIdComparer.Loose.GetHashCode(new ReceiverId(DomainId.AhvAvs)), ReceiverIdComparer.Loose.GetHashCode(id));
            Assert.Equal(new[] { "AVS", "AVS[#AK1]", "AVS[#AK2]" },
                new[] { ReceiverId.Parse("AVS[#AK2]"), new ReceiverId(DomainId.AhvAvs), id }.OrderBy(x => x).Select(x => x.DisplayName));

            Assert.Null(ReceiverId.TryParse("Nobody[1]"));
            Assert.Null(ReceiverId.TryParse("AVS[]"));
        }
    }
}
