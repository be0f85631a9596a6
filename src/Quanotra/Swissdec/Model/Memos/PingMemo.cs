/*
 * Collects the results of a ping run for saving as indented JSON or returning as text. It holds
 * the configuration, the protocol version, and one ConnectionStateMemo per connection state. Save
 * and Serialize produce the same JSON, while ToString instead joins the state descriptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Alririo;
using Alririo.Diagnostics;
using Alririo.IO;
using Alririo.Linq;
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
	public class PingMemo
	{
		public PingMemo(Configuration configuration, decimal version, IEnumerable<IConnectionState> states)
		{
			this.Configuration = configuration;
			// The cast truncates the decimal toward zero, so 2.9 becomes 2.
			this.ProtocolVersion = (int)version;

			// An empty sequence leaves ConnectionStates null, and it is then omitted from the
			// JSON. The sequence is enumerated twice, once by Any and once by Select, so a lazily
			// computed one runs twice.
			if (states.Any())
			{
				this.ConnectionStates = states
					.Select(state => new ConnectionStateMemo(state))
					.ToArray();
			}
		}

		[JsonProperty(PropertyName = "Configuration")]
		[JsonConverter(typeof(StringEnumConverter))]
		public Configuration Configuration
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "ProtocolVersion")]
		public int ProtocolVersion
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "ConnectionStates", NullValueHandling = NullValueHandling.Ignore)]
		public ConnectionStateMemo[] ConnectionStates
		{
			get;
			private set;
		}

		public void Save(FileInfo fileInfo)
		{
			TraceMT.WriteLine($">>>> PingMemo.Save({fileInfo.FullName})");

			var json = JsonConvert.SerializeObject (this, Formatting.Indented);

			// The parent directory is passed to EnsureExists before File.WriteAllText creates the
			// file or overwrites it.
			fileInfo.Parent ().EnsureExists ();
			File.WriteAllText (fileInfo.FullName, json);

			TraceMT.WriteLine($"<<<< PingMemo.Save({fileInfo.FullName})");
		}

		public string Serialize()
		{
			return JsonConvert.SerializeObject (this, Formatting.Indented);
		}

		public override string ToString()
		{
			if (this.ConnectionStates == null)
			{
				return "";
			}

			// For two states whose descriptions are "A" and "B", this returns "A, B". Without any
			// states it returns an empty string.
			return string.Join(", ", this.ConnectionStates.Select(state => state.ToString()));
		}

		/// <summary>
		/// Do not use: this constructor is required for Json.NET to work.
		/// </summary>
		[JsonConstructor]
		private PingMemo()
		{
		}
	}
}
