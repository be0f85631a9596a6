/*
 * Extension helpers that build ConfigurationId keys from configurations and ELM versions and fetch
 * the matching IPivService objects from an IPivServiceRepository. The list overloads are lazy
 * iterators, so nothing is fetched until the result is enumerated. Null or empty input falls back
 * to Prod and Test, each with V40 then V33.
 */
using Quanotra.Swissdec;
using Quanotra.Swissdec.Services;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
	[Obsolete ("Use IPivService2Repository instead")]
	public static class PivServiceRepositoryExtensions
	{
		public static IEnumerable<IPivService> GetServices(this IPivServiceRepository self, params ElmVersion[] versions)
		{
			return self.GetServices (null, versions.AsEnumerable ());
		}

		public static IEnumerable<IPivService> GetServices(this IPivServiceRepository self, IEnumerable<ConfigurationId> configurationIds)
		{
			if (configurationIds.Any ())
			{
				foreach (var configurationId in configurationIds)
				{
					yield return self.Get (configurationId);
				}
			}
			else
			{
				foreach (var item in self.GetServices ())
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Configurations form the outer loop and versions the inner one, so the defaults yield
		/// Prod/V40, Prod/V33, Test/V40, then Test/V33.
		/// </summary>
		public static IEnumerable<IPivService> GetServices(this IPivServiceRepository self, IEnumerable<Configuration> configurations = null, IEnumerable<ElmVersion> versions = null)
		{
			if (configurations == null || !configurations.Any ())
			{
				configurations = new [] { Configuration.Prod, Configuration.Test };
			}

			if (versions == null || !versions.Any ())
			{
				versions = new [] { ElmVersion.V40, ElmVersion.V33 };
			}

			foreach (var configuration in configurations)
			{
				foreach (var version in versions)
				{
					yield return self.GetService (configuration, version);
				}
			}
		}

		/// <summary>
		/// The key pairs the configuration with the version's decimal form from ToDecimal.
		/// </summary>
		public static IPivService GetService(this IPivServiceRepository self, Configuration configuration, ElmVersion version)
		{
			return self.Get (new ConfigurationId (configuration, version.ToDecimal ()));
		}
	}
}
