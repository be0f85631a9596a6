/*
 * Copies a user agent's producer, name, version, certificate and ELM standard version into a
 * JSON-ready memo with settable properties.
 */
using System;

using Quanotra.Swissdec.Data;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
	[JsonObject (MemberSerialization.OptOut)]
	public class UserAgentMemo
	{
		[JsonConstructor]
		private UserAgentMemo()
		{
		}

		public UserAgentMemo(UserAgent userAgent)
		{
			this.Producer	= userAgent.Producer;
			this.Name		= userAgent.Name;
			// Version takes the agent's own version, while ElmVersion takes the salary standard
			// version it reports; the two are separate values.
			this.Version	= userAgent.AgentVersion;
			this.Certificate= userAgent.Certificate;
			this.ElmVersion	= userAgent.ElmSalaryStandardVersion;
		}

		[JsonProperty]
		public string Producer { get; set; }

		[JsonProperty]
		public string Name { get; set; }

		[JsonProperty]
		public string Version { get; set; }

		[JsonProperty]
		public string Certificate { get; set; }

		[JsonProperty]
		public string ElmVersion { get; set; }
	}
}
