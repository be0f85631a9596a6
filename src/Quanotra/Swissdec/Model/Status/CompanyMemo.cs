/*
 * Builds a JSON snapshot of a company's name from its HrRcName and complementary lines. Only
 * [JsonProperty] members are written, and the serializer uses the private constructor.
 */
using Quanotra.Swissdec.Data;
using Alririo;
using Alririo.Linq;
using Newtonsoft.Json;
using System.Linq;

namespace Quanotra.Swissdec.Model.Status
{
    [JsonObject (MemberSerialization.OptIn)]
    public class CompanyMemo
    {
        [JsonConstructor]
        private CompanyMemo()
        {
        }

        public CompanyMemo(Swissdec.Data.CompanyName company)
        {
            this.Name = company.HrRcName;
            var complementaryLines = company.ComplementaryLines.ToArraySlim();
            // Lines are kept only when there is at least one, so an empty list leaves the property
            // null and its key is left out of the JSON.
            if (complementaryLines.Any())
            {
                this.ComplementaryLines = complementaryLines;
            }
        }

        [JsonProperty]
        public string Name { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string[] ComplementaryLines { get; private set; }
    }
}
