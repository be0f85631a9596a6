/*
 * Classifies each Configuration value through two switch tables: ToService gives its service kind
 * and ToServiceConfiguration gives debug or release. ToStandard and most Is… predicates are built
 * on those tables. No state is kept here, and version answers come from
 * StandardExtensions.LatestVersion or from the Salaires ConsumerInfo registered at start. A value
 * missing from a table throws NotImplementedException from any method that reaches that table.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec
{
	public static partial class ConfigurationExtensions
	{
		/// <summary>
		/// Goes from Configuration to Standard to that standard's fixed number, so Debug and
		/// Release both give 4.0.
		/// </summary>
		public static decimal LatestVersion(this Configuration self)
		{
			return self.ToStandard().LatestVersion();
		}

		/// <summary>
		/// Reads the Salaires ConsumerInfo entry for the configuration's standard. Salaires is
		/// built from each LatestVersion, so this matches LatestVersion until Register replaces
		/// that entry with other versions. ConfigurationId uses this when it gets a null version.
		/// </summary>
		public static decimal CurrentVersion(this Configuration self)
		{
			return ConsumerInfo.Salaires.GetStandardVersion(self);
		}

		public static bool IsElmEiv(this Configuration? self)
		{
			return self.HasValue && self.Value.IsElmEiv();
		}

		public static bool IsElmMock(this Configuration self)
		{
			return self == Configuration.ElmMock;
		}

		public static bool IsElmEiv(this Configuration self)
		{
			return self.ToService() == ServiceKind.ElmEiv;
		}

		public static bool IsElmPiv(this Configuration self)
		{
			return self.ToService() == ServiceKind.ElmPiv;
		}

		public static bool IsKlePiv(this Configuration self)
		{
			return self.ToService() == ServiceKind.KlePiv;
		}

		public static bool IsSuaPiv(this Configuration self)
		{
			return self.ToService() == ServiceKind.SuaPiv;
		}

		/// <summary>
		/// True for every mapped configuration except Eiv and EivPlain, and ElmMock counts because
		/// it maps to ElmPiv.
		/// </summary>
		public static bool IsPiv(this Configuration self)
		{
			return self.IsElmPiv() || self.IsKlePiv() || self.IsSuaPiv();
		}

		public static bool IsElm(this Configuration self)
		{
			return self.ToStandard() == Standard.Elm;
		}

		public static bool IsKle(this Configuration self)
		{
			return self.ToStandard() == Standard.Kle;
		}

		public static bool IsSua(this Configuration self)
		{
			return self.ToStandard() == Standard.Sua;
		}

		/// <summary>
		/// Only EivPlain is plain, so every other value, Kle and Sua included, reports encrypted
		/// without any table lookup.
		/// </summary>
		public static bool IsEncrypted(this Configuration self)
		{
			return !self.IsPlain();
		}

		public static bool IsPlain(this Configuration self)
		{
			return self == Configuration.EivPlain;
		}

		public static bool IsDebug(this Configuration self)
		{
			return self.ToServiceConfiguration() == ServiceConfiguration.Debug;
		}

		public static bool IsRelease(this Configuration self)
		{
			return self.ToServiceConfiguration() == ServiceConfiguration.Release;
		}

		/// <summary>
		/// Decimal equality ignores trailing zeros, so 4m and 4.0m both pass for Elm. For example,
		/// KleDebug with 1 gives true and with 2 gives false. A configuration missing from
		/// ToService throws before its version is checked.
		/// </summary>
		public static bool IsVersionValid(this Configuration self, decimal version)
		{
			switch (self.ToStandard())
			{
				case Standard.Elm:
					return version == 4.0m || version == 5.0m;
				case Standard.Kle:
					return version == 1.0m;
				case Standard.Sua:
					return version == 1.0m;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Uses the same test as IsRelease, so Eiv, EivPlain and the release variants of every
		/// standard count as production.
		/// </summary>
		public static bool HasProdCertificate(this Configuration self)
		{
			return self.ToServiceConfiguration() == ServiceConfiguration.Release;
		}

		/// <summary>
		/// Everything not listed falls back to ErrorOnTimeout, including ElmMock and the Kle and
		/// Sua release variants, and unlisted values don't throw here.
		/// </summary>
		public static PollingStrategyKind GuessPollingStrategy(this Configuration self)
		{
			switch (self)
			{
				case Configuration.Eiv:
				case Configuration.EivPlain:
					return PollingStrategyKind.None;
				case Configuration.ShowCase:
				case Configuration.Release:
					return PollingStrategyKind.PauseOnTimeout;
				default:
					return PollingStrategyKind.ErrorOnTimeout;
			}
		}

		/// <summary>
		/// Uses the same grouping as GuessPollingStrategy, so Release pairs PauseOnTimeout with a
		/// Standard rate.
		/// </summary>
		public static PollingRateKind GuessPollingRate(this Configuration self)
		{
			switch (self)
			{
				case Configuration.Eiv:
				case Configuration.EivPlain:
					return PollingRateKind.None;
				case Configuration.ShowCase:
				case Configuration.Release:
					return PollingRateKind.Standard;
				default:
					return PollingRateKind.Fast;
			}
		}

		/// <summary>
		/// Both Elm services collapse to Standard.Elm, and an unmapped configuration throws inside
		/// ToService first.
		/// </summary>
		public static Standard ToStandard(this Configuration self)
		{
			switch (self.ToService())
			{
				case ServiceKind.ElmEiv:
					return Standard.Elm;
				case ServiceKind.ElmPiv:
					return Standard.Elm;
				case ServiceKind.KlePiv:
					return Standard.Kle;
				case ServiceKind.SuaPiv:
					return Standard.Sua;
				default:
					throw new NotImplementedException($"Standard not implemented for {self}");
			}
		}

		/// <summary>
		/// Must cover every value ToService covers, since IsDebug, IsRelease and HasProdCertificate
		/// rely on it. ElmMock is Debug here, while ToService treats it as ElmPiv.
		/// </summary>
		public static Quanotra.Swissdec.ServiceConfiguration ToServiceConfiguration(this Configuration self)
		{
			switch (self)
			{
				// Mock (1.2) is annoying with its version numbers
				case Configuration.ElmMock:
					return ServiceConfiguration.Debug;
				case Configuration.Eiv:
				case Configuration.EivPlain:
				case Configuration.Release:
					return ServiceConfiguration.Release;
				case Configuration.Debug:
				case Configuration.Stable:
				case Configuration.DebugNext:
				case Configuration.Next:
				case Configuration.QualityTool:
				case Configuration.QualityToolNext:
				case Configuration.ShowCase:
					return ServiceConfiguration.Debug;
				// Only the release variants of Kle, Sua and SuaRenew map to Release.
				case Configuration.KleRelease:
				case Configuration.SuaRelease:
				case Configuration.SuaRenewRelease:
					return ServiceConfiguration.Release;
				case Configuration.KleDebug:
				case Configuration.KleStable:
				case Configuration.KleDebugNext:
				case Configuration.KleNext:
				case Configuration.SuaDebug:
				case Configuration.SuaStable:
				case Configuration.SuaDebugNext:
				case Configuration.SuaNext:
				case Configuration.SuaRenewDebug:
				case Configuration.SuaRenewStable:
				case Configuration.SuaRenewDebugNext:
				case Configuration.SuaRenewNext:
					return ServiceConfiguration.Debug;
				default:
					throw new NotImplementedException($"Service Configuration not implemented for {self}");
			}
		}

		/// <summary>
		/// A new Configuration value must be added here and in ToServiceConfiguration, or
		/// ToStandard and every predicate built on it throw for that value.
		/// </summary>
		public static ServiceKind ToService(this Configuration self)
		{
			switch (self)
			{
				// Mock (1.2) is annoying with its version numbers
				case Configuration.ElmMock:
					return ServiceKind.ElmPiv;
				case Configuration.Eiv:
				case Configuration.EivPlain:
					return ServiceKind.ElmEiv;
				case Configuration.Release:
				case Configuration.Debug:
				case Configuration.Stable:
				case Configuration.DebugNext:
				case Configuration.Next:
				case Configuration.QualityTool:
				case Configuration.QualityToolNext:
				case Configuration.ShowCase:
					return ServiceKind.ElmPiv;
				case Configuration.KleRelease:
				case Configuration.KleDebug:
				case Configuration.KleStable:
				case Configuration.KleDebugNext:
				case Configuration.KleNext:
					return ServiceKind.KlePiv;
				case Configuration.SuaRelease:
				case Configuration.SuaDebug:
				case Configuration.SuaStable:
				case Configuration.SuaDebugNext:
				case Configuration.SuaNext:
				// SuaRenew configurations belong to the Sua service.
				case Configuration.SuaRenewRelease:
				case Configuration.SuaRenewDebug:
				case Configuration.SuaRenewStable:
				case Configuration.SuaRenewDebugNext:
				case Configuration.SuaRenewNext:
					return ServiceKind.SuaPiv;
				default:
					throw new NotImplementedException($"Standard not implemented for {self}");
			}
		}

		/// <summary>
		/// The iterator restarts on each enumeration and yields ten values in fixed order, and it
		/// leaves out ElmMock even though ElmMock maps to ElmPiv.
		/// </summary>
		public static IEnumerable<Configuration> ElmConfigurations
		{
			get
			{
				yield return Configuration.Eiv;
				yield return Configuration.EivPlain;
				yield return Configuration.Release;
				yield return Configuration.Debug;
				yield return Configuration.Stable;
				yield return Configuration.DebugNext;
				yield return Configuration.Next;
				yield return Configuration.QualityTool;
				yield return Configuration.QualityToolNext;
				yield return Configuration.ShowCase;
			}
		}

	}
}
