/*
 * Turns one IConnectionState into a JSON record. The record holds the status as its enum name, the
 * server and local times, the latency in whole milliseconds, and the state's own ToString text.
 * PingMemo builds one of these per connection state, and ToString hands back the stored text.
 */
using System;

using Alririo.Net;
using Quanotra.Swissdec.Services;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Swissdec.Model.Memos
{
	/// <summary>
	/// Encapsulates the ping connection state information which are later saved to disk
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ConnectionStateMemo
	{
		public ConnectionStateMemo(IConnectionState state)
		{
			this.Status = state.Status;
			this.ServerTime = state.ServerTime;
			this.LocalTime = state.LocalTime;
			// Description freezes the state's ToString text at construction time. Because it is
			// serialized, ToString still returns it after the memo is read back from JSON.
			this.Description = state.ToString();

			if (state.TransmissionLatency.HasValue)
			{
				// The cast drops fractions, so a latency of 12.7 ms is stored as 12. A latency
				// without a value leaves the property null, and it is omitted from the JSON.
				this.TransmissionLatencyInMilliseconds = (Int64)state.TransmissionLatency.Value.TotalMilliseconds;
			}
		}

		[JsonProperty(PropertyName = "Description")]
		public string Description { get; private set; }

		[JsonProperty(PropertyName = "Status")]
		[JsonConverter(typeof(StringEnumConverter))]
		public ConnectionStatus Status { get; private set; }

		[JsonProperty(PropertyName = "ServerTime", NullValueHandling = NullValueHandling.Ignore)]
		public DateTimeOffset? ServerTime { get; private set; }

		[JsonProperty(PropertyName = "LocalTime")]
		public DateTimeOffset LocalTime { get; private set; }

		[JsonProperty(PropertyName = "TransmissionLatencyInMilliseconds", NullValueHandling = NullValueHandling.Ignore)]
		public Int64? TransmissionLatencyInMilliseconds { get; private set; }

		public override string ToString()
		{
			// A memo read from JSON without a Description returns an empty string instead of null.
			return this.Description ?? "";
		}

		/// <summary>
		/// Do not use: this constructor is required for Json.NET to work.
		/// </summary>
		[JsonConstructor]
		private ConnectionStateMemo()
		{
		}
	}
}
