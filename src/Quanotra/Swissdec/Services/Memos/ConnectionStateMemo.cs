/*
 * Copies an IConnectionState into a JSON-serializable snapshot. It holds the status by name, the
 * local time, the server time when present, the latency in whole milliseconds, and the state's
 * ToString text as Description.
 */
namespace Quanotra.Swissdec.Services.Memos
{
    using System;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]
    public class ConnectionStateMemo
    {
        public ConnectionStateMemo(IConnectionState state)
        {
            this.Status = state.Status;
            this.ServerTime = state.ServerTime;
            // The Checking state throws on LocalTime, so a memo can only be built from a state
            // whose check has finished.
            this.LocalTime = state.LocalTime;
            this.Description = state.ToString();
            
            if (state.TransmissionLatency.HasValue)
            {
                // The cast truncates toward zero, so 1234.9 ms becomes 1234. When there is no
                // latency, the property stays null and is left out of the JSON.
                this.TransmissionLatencyInMilliseconds = (long)state.TransmissionLatency.Value.TotalMilliseconds;
            }
        }

        [JsonProperty]
        public string Description { get; private set; }

        [JsonProperty, JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ConnectionStatus Status { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? ServerTime { get; private set; }

        [JsonProperty]
        public DateTimeOffset LocalTime { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? TransmissionLatencyInMilliseconds { get; private set; }

        public override string ToString()
            => this.Description ?? "";

        [JsonConstructor]
        private ConnectionStateMemo() { }
    }
}
