/*
 * Copies the five user agent fields into a JSON memo. The public constructor reads them from any
 * IUserAgent, and the private JsonConstructor is used when reading back.
 */
namespace Quanotra.Swissdec.Model.Memos
{
    using Quanotra.Swissdec.Data;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]
    public class UserAgentMemo
    {
        public UserAgentMemo(IUserAgent userAgent)
        {
            this.Producer = userAgent.Producer;
            this.Name = userAgent.Name;
            this.Version = userAgent.Version;
            this.Certificate = userAgent.Certificate;
            this.StandardVersion = userAgent.StandardVersion;
        }

        /// <summary>
        /// Unlike most memos here, these setters are public, so values can be changed after
        /// construction.
        /// </summary>
        [JsonProperty]
        public string Producer
        {
            get;
            set;
        }

        [JsonProperty]
        public string Name
        {
            get;
            set;
        }

        [JsonProperty]
        public string Version
        {
            get;
            set;
        }

        [JsonProperty]
        public string Certificate
        {
            get;
            set;
        }

        /// <summary>
        /// StandardVersion is a decimal, not a string like the other four fields.
        /// </summary>
        [JsonProperty]
        public decimal StandardVersion
        {
            get;
            set;
        }

        [JsonConstructor]
        private UserAgentMemo()
        {
        }
    }
}
