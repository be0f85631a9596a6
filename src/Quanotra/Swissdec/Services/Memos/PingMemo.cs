/*
 * Serializes a series of ping results as indented JSON: the configuration name, the numeric
 * protocol version and one ConnectionStateMemo per connection state. Save writes this JSON to a
 * file after preparing its parent directory, and Serialize returns the same text.
 */
namespace Quanotra.Swissdec.Services.Memos
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.IO;
    using Alririo.Linq;
    using Newtonsoft.Json;
    using Alririo.IO;

    [JsonObject(MemberSerialization.OptIn)]
    public class PingMemo
    {
        public PingMemo(Configuration configuration, SwissdecVersion version, IEnumerable<IConnectionState> states)
        {
            this.Configuration = configuration;
            this.ProtocolVersion = (int)version;
            
            // An empty sequence leaves ConnectionStates null, so the key is omitted instead of
            // written as an empty array. Note that states is enumerated twice, once by Any and
            // once by Select.
            if (states.Any())
            {
                this.ConnectionStates = states
                    .Select(state => new ConnectionStateMemo(state))
                    .ToArray();
            }
        }

        [JsonProperty, JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Configuration Configuration { get; private set; }

        [JsonProperty]
        public int ProtocolVersion { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ConnectionStateMemo[] ConnectionStates { get; private set; }

        public void Save(FileInfo fileInfo)
        {
            var json = JsonConvert.SerializeObject(this, Formatting.Indented);
            fileInfo.Parent().EnsureExists();
            File.WriteAllText(fileInfo.FullName, json);
        }

        public string Serialize()
            => JsonConvert.SerializeObject(this, Formatting.Indented);

        /// <summary>
        /// Joins the states' descriptions with commas. When ConnectionStates is null, the result is
        /// an empty string.
        /// </summary>
        public override string ToString()
            => string.Join(", ", (this.ConnectionStates ?? Array.Empty<ConnectionStateMemo>()).Select(state => state.ToString()));

        [JsonConstructor]
        private PingMemo() { }
    }
}
