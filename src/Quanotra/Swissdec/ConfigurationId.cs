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
		/// Initializes a new instance of the <see cref="ConfigurationId"/> record with an <see cref="Swissdec.ElmVersion"/>
		/// </summary>
		/// <param name="configuration">name-based version of consumer configuration</param>
		/// <param name="elmVersion">version of the consumer</param>
		public ConfigurationId(Configuration configuration, ElmVersion elmVersion)
		: this(configuration, ElmVersions.ToDecimal(elmVersion))
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationId"/> record; a null version stands
		/// for the version the configuration currently uses (<see cref="ConfigurationExtensions.CurrentVersion"/>).
		/// </summary>
		/// <param name="configuration">name-based version of consumer configuration</param>
		/// <param name="version">version of the consumer, or null</param>
		public ConfigurationId(Configuration configuration, decimal? version = null)
		: this(configuration, version ?? configuration.CurrentVersion())
		{ }

		/// <summary>
		/// ELM-specific version
		/// </summary>
		public Swissdec.ElmVersion ElmVersion => ElmVersions.FromDecimal(this.Version);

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
