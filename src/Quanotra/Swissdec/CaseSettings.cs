using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec
{
	/// <summary>
	/// The <see cref="CaseSettings"/> recored bundles settings linked with a test case.
	/// </summary>
	/// <param name="ConfigurationId">Consumer configuration</param>
	/// <param name="PollingStrategyKind">The strategy on timeout errors.</param>
	/// <param name="PollingRateKind">Polling rate.</param>
	public sealed partial record CaseSettings
	(ConfigurationId ConfigurationId, PollingStrategyKind PollingStrategyKind, PollingRateKind PollingRateKind)
	{
		/// <summary>
		/// CaseSettings for Elm4 DebugPot standard
		/// </summary>
		public static CaseSettings Elm4DebugPotStd => new
		(
			Configuration.Debug,
			4,
			PollingStrategyKind.PauseOnTimeout,
			PollingRateKind.Standard
		);

		/// <summary>
		/// CaseSettings for Elm4 DebugPot
		/// </summary>
		public static CaseSettings Elm4DebugPot => new
		(
			Configuration.Debug,
			4,
			PollingStrategyKind.PauseOnTimeout
		);

		/// <summary>
		/// CaseSettings for Elm Release at the current Elm version
		/// </summary>
		public static CaseSettings ElmRelease => new(Configuration.Release, default(decimal?));

		/// <summary>
		/// Casesettings for Elm4 Debug
		/// </summary>
		public static CaseSettings Elm4Debug => new(Configuration.Debug, 4);

		/// <summary>
		/// CaseSettings for Elm4 DebugNext
		/// </summary>
		public static CaseSettings Elm4DebugNext => new(Configuration.DebugNext, 4);

		/// <summary>
		/// CaseSettings for Elm4 Stable
		/// </summary>
		public static CaseSettings Elm4Stable => new(Configuration.Stable, 4);

		/// <summary>
		/// CaseSettings for Elm4 Next
		/// </summary>
		public static CaseSettings Elm4Next => new(Configuration.Next, 4);

		/// <summary>
		/// CaseSettings for Elm4 Release
		/// </summary>
		public static CaseSettings Elm4Release => new(Configuration.Release, 4);

		/// <summary>
		/// CaseSettings for Elm4 ShowCase
		/// </summary>
		public static CaseSettings Elm4ShowCase => new(Configuration.ShowCase, 4);

		/// <summary>
		/// CaseSettings for Elm4 EIV
		/// </summary>
		public static CaseSettings Elm4Eiv => new(Configuration.Eiv, 4);

		/// <summary>
		/// CaseSettings for Elm5 debug next
		/// </summary>
		public static CaseSettings Elm5DebugNext => new
		(
			Configuration.DebugNext,
			5,
			PollingStrategyKind.ErrorOnTimeout,
			PollingRateKind.Standard
		);

		/// <summary>
		/// CaseSettings for Kle 1 debug next
		/// </summary>
		public static CaseSettings Kle1DebugNext => new(Configuration.KleDebugNext, 1);

		/// <summary>
		/// CaseSettings for Sua 1 debug next
		/// </summary>
		public static CaseSettings Sua1DebugNext => new(Configuration.SuaDebugNext, 1);

		/// <summary>
		/// Initializes a new instance of the <see cref="CaseSettings"/> record.
		/// </summary>
		/// <param name="configuration">name-based version of consumer configuration</param>
		/// <param name="version">version of the consumer</param>
		/// <param name="pollingStrategy">The strategy on timeout errors.</param>
		/// <param name="pollingRate">Polling rate.</param>
		public CaseSettings(Configuration configuration, decimal? version, PollingStrategyKind? pollingStrategy = null, PollingRateKind? pollingRate = null)
		: this
		(
			new ConfigurationId(configuration, version),
			pollingStrategy,
			pollingRate
		)
		{ }

		/// <summary>
		/// Name-based consumer configuration
		/// </summary>
		public Configuration Configuration => this.ConfigurationId.Configuration;

		/// <summary>
		/// Consumer version.
		/// </summary>
		public decimal Version => this.ConfigurationId.Version;

		/// <summary>
		/// Elm version.
		/// </summary>
		public Swissdec.ElmVersion ElmVersion => this.ConfigurationId.ElmVersion;

		/// <summary>
		/// To string using atoms
		/// </summary>
		/// <returns>case string</returns>
		public override string ToString() => String.Join(".", this.ToStringAtoms());

		/// <summary>
		/// To string using separate atoms
		/// </summary>
		/// <returns>Sequence of atoms</returns>
		private IEnumerable<string> ToStringAtoms()
		{
			// The configuration id comes first so every case string starts with the standard,
			// version and configuration, for example "Elm[4].Debug".
			yield return this.ConfigurationId.ToString();

			// Only the Fast rate adds an atom, so Standard and None produce identical strings; two
			// cases differing only that way cannot be told apart by name.
			if (this.PollingRateKind == PollingRateKind.Fast)
			{
				yield return "Fast";
			}

			// Only ErrorOnTimeout adds an atom, so PauseOnTimeout and None give the same string.
			// With both atoms the string reads like "Elm[5].DebugNext.Fast.EOT".
			if (this.PollingStrategyKind == PollingStrategyKind.ErrorOnTimeout)
			{
				yield return "EOT";
			}
		}
	}
}
