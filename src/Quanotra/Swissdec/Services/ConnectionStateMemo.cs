/*
 * Turns connection states into memos that can be written as JSON. Each ConnectionStateMemo copies
 * one state's status, times, text and latency. PingMemo groups these memos with the configuration
 * and protocol version. Save writes the PingMemo to a file as indented JSON.
 */
using Alririo;

using Quanotra.Swissdec;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using static Alririo.Diagnostics.TraceMT;
using static Alririo.FileInfoExtensions;


namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// With opt-in serialization, only members marked JsonProperty are read or written.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ConnectionStateMemo
    {
        public ConnectionStateMemo(IConnectionState state)
        {
            Status = state.Status;
            ServerTime = state.ServerTime;
            LocalTime = state.LocalTime;
            // Keeps the state's text as it was at capture, so ToString still returns it after the
            // memo is read back from JSON.
            Description = state.ToString();

            if (state.TransmissionLatency.HasValue)
            {
                // The cast drops any fraction, so a latency of 12.7 ms is stored as 12.
                TransmissionLatencyInMilliseconds = (long) state
                    .TransmissionLatency.Value.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Json.NET uses this empty constructor when reading, then fills the private setters
        /// through their JsonProperty marks.
        /// </summary>
        [JsonConstructor]
        private ConnectionStateMemo()
        {

        }


        [JsonProperty]
        public string Description { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public ConnectionStatus Status { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? ServerTime { get; private set; }

        [JsonProperty]
        public DateTimeOffset LocalTime { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? TransmissionLatencyInMilliseconds { get; private set; }

        public override string ToString()
        {
            return Description ?? "";
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PingMemo
    {
        public PingMemo(
            Configuration configuration,
            SwissdecVersion version,
            IEnumerable<IConnectionState> states
        )
        {
            Configuration = configuration;
            // The version is stored as its integer value, not as its name.
            ProtocolVersion = (int) version;

            // With no states, ConnectionStates stays null, and NullValueHandling.Ignore then
            // leaves it out of the JSON.
            if (states.Any())
            {
                ConnectionStates = states
                    .Select(state => new ConnectionStateMemo(state))
                    .ToArray();
            }
        }

        [JsonConstructor]
        private PingMemo()
        {

        }


        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public Configuration Configuration { get; private set; }

        [JsonProperty]
        public int ProtocolVersion { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ConnectionStateMemo[] ConnectionStates { get; private set; }


        public void Save(FileInfo fileInfo)
        {
            var json = JsonConvert
                .SerializeObject(this, Formatting.Indented);

            // The parent folder is handled before writing, because the file is written into it.
            fileInfo.Parent()
                    .EnsureExists();

            File.WriteAllText(fileInfo.FullName, json);
        }


        public override string ToString()
        {
            // A null array, from no states or from JSON that omitted it, gives an empty string.
            var values = (ConnectionStates ?? new ConnectionStateMemo[0])
                .Select(state => state.ToString());
            return string.Join(", ", values);
        }
    }
}
