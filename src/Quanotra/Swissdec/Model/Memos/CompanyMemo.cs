using System.Linq;

using Alririo.Linq;
using Quanotra.Swissdec.Data;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the company information form a message
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CompanyMemo
    {
        public CompanyMemo(CompanyName company)
        {
            // Name is taken from HrRcName, the only name field copied.
            this.Name = company.HrRcName;

            var complementaryLines = company.ComplementaryLines.ToArraySlim();

            // An empty list stays null, so NullValueHandling.Ignore leaves the field out of the
            // JSON.
            if (complementaryLines.Any())
            {
                this.ComplementaryLines = complementaryLines;
            }
        }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; private set; }

        [JsonProperty(PropertyName = "ComplementaryLines", NullValueHandling = NullValueHandling.Ignore)]
        public string[] ComplementaryLines { get; private set; }

        /// <summary>
        /// Do not use: this constructor is required for Json.NET to work.
        /// </summary>
        [JsonConstructor]
        private CompanyMemo()
        {
        }
    }
}
