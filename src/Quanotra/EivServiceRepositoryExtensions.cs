using Quanotra.Swissdec;
using Quanotra.Swissdec.Services;

using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
	public static class EivServiceRepositoryExtensions
	{
		/// <summary>
		/// An empty versions array falls through to the defaults of the configuration overload, so
		/// no arguments yields Release and Stable for V4 and V3.
		/// </summary>
		public static IEnumerable<IEivService> GetServices(this IEivServiceRepository self, params ElmVersion[] versions)
		{
			return self.GetServices (null, versions.AsEnumerable ());
		}

		public static IEnumerable<IEivService> GetServices(this IEivServiceRepository self, IEnumerable<ConfigurationId> configurationIds)
		{
			// Any() enumerates the sequence once before the loop enumerates it again, so a
			// one-shot sequence would yield nothing here.
			if (configurationIds.Any ())
			{
				foreach (var configurationId in configurationIds)
				{
					yield return self.Get (configurationId);
				}
			}
			else
			{
				// No ids means the default set: Release then Stable, each with V4 then V3, four
				// services in all.
				foreach (var item in self.GetServices ())
				{
					yield return item;
				}
			}
		}

		public static IEnumerable<IEivService> GetServices(this IEivServiceRepository self, IEnumerable<Configuration> configurations = null, IEnumerable<ElmVersion> versions = null)
		{
			// Null and empty are treated alike and fall back to both configurations.
			if (configurations == null || !configurations.Any ())
			{
				configurations = new [] { Configuration.Release, Configuration.Stable };
			}

			if (versions == null || !versions.Any ())
			{
				versions = new [] { ElmVersion.V4, ElmVersion.V3 };
			}

			// Configuration is the outer loop, so results come grouped by configuration with
			// versions in the given order.
			foreach (var configuration in configurations)
			{
				foreach (var version in versions)
				{
					yield return self.GetService (configuration, version);
				}
			}
		}

		public static IEivService GetService(this IEivServiceRepository self, Configuration configuration, ElmVersion version)
		{
			return self.Get (new ConfigurationId (configuration, version.ToDecimal ()));
		}
	}
}
