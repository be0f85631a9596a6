using System;

namespace Quanotra.Swissdec
{
	/// <summary>
	/// Full identity of a consumer configuration
	/// </summary>
	/// <param name="Configuration">name-based version of consumer configuration</param>
	/// <param name="Version">version of the consumer</param>
	public sealed record ConfigurationId(Configuration Configuration, decimal Version)
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationId"/> record with an <see cref="Elm.ElmVersion"/>
		/// </summary>
		/// <param name="configuration">name-based version of consumer configuration</param>
		/// <param name="elmVersion">version of the consumer</param>
		public ConfigurationId(Configuration configuration, Elm.ElmVersion elmVersion)
		: this(configuration, Elm.ElmVersions.ToDecimal(elmVersion))
		{ }

		/// <summary>
		/// ELM-specific version
		/// </summary>
		public Elm.ElmVersion ElmVersion => Elm.ElmVersions.FromDecimal(this.Version);

		/// <summary>
		/// Standardization declinaison
		/// </summary>
		public Standard Standard => this.Configuration.ToStandard();

		/// <summary>
		/// To string using meaningful names
		/// </summary>
		/// <returns>id string</returns>
		public override string ToString() => $"{this.Standard}[{this.Version}].{this.Configuration}";

		/// <summary>
		/// Service kind for (service, config) pair
		/// </summary>
		public ServiceKind ServiceKind => this.Configuration.ToService();
	}
}
