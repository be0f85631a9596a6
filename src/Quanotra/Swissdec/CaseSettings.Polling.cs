namespace Quanotra.Swissdec
{
	/// <summary>
	/// Constructors where polling strategy and rate may be left unset (null): an unset one is
	/// guessed from the configuration (<see cref="ConfigurationExtensions.GuessPollingStrategy"/>,
	/// <see cref="ConfigurationExtensions.GuessPollingRate"/>).
	/// </summary>
	public sealed partial record CaseSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CaseSettings"/> record at the configuration's
		/// current version.
		/// </summary>
		/// <param name="configuration">name-based version of consumer configuration</param>
		/// <param name="pollingStrategy">The strategy on timeout errors, or null.</param>
		/// <param name="pollingRate">Polling rate, or null.</param>
		public CaseSettings(Configuration configuration, PollingStrategyKind? pollingStrategy, PollingRateKind? pollingRate)
		: this(new ConfigurationId(configuration, default(decimal?)), pollingStrategy, pollingRate)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="CaseSettings"/> record.
		/// </summary>
		/// <param name="configurationId">Consumer configuration</param>
		/// <param name="pollingStrategy">The strategy on timeout errors, or null.</param>
		/// <param name="pollingRate">Polling rate, or null.</param>
		public CaseSettings(ConfigurationId configurationId, PollingStrategyKind? pollingStrategy, PollingRateKind? pollingRate)
		: this
		(
			configurationId,
			pollingStrategy ?? configurationId.Configuration.GuessPollingStrategy(),
			pollingRate ?? configurationId.Configuration.GuessPollingRate()
		)
		{ }
	}
}
