/*
 * Turns choices of configurations and versions into repository lookups. Each overload ends in
 * IEivServiceRepository.Get with a ConfigurationId built from a Configuration and the decimal form
 * of an ElmVersion. Missing or empty inputs are replaced by defaults, so an unconstrained call
 * yields every pairing of ElmPivTest and ElmPiv with V5 and V4.
 */
using Quanotra.Swissdec;
using System.Collections.Generic;
using System.Linq;

namespace Elm.Services
{
    public static class EivServiceRepositoryExtensions
    {
        /// <summary>
        /// Only the versions are constrained; configurations stay null, so both default
        /// configurations are paired with the given versions, and an empty array also falls back to
        /// V5 and V4.
        /// </summary>
        public static IEnumerable<IEivService> GetServices(this IEivServiceRepository self, params ElmVersion[] versions)
        {
            return self.GetServices(null, versions.AsEnumerable());
        }
        
        public static IEnumerable<IEivService> GetServices
            (this IEivServiceRepository self,
             IEnumerable<ConfigurationId>   configurationIds)
        {
            // configurationIds must not be null because Any() is called on it. As an iterator,
            // nothing is looked up until the result is enumerated. An empty sequence yields the
            // four default services instead of nothing.
            if (configurationIds.Any())
            {
                foreach (var id in configurationIds)
                {
                    yield return self.Get(id);
                }
            }
            else
            {
                foreach (var eivService in self.GetServices(null, null))
                {
                    yield return eivService;
                }
            }
        }

        public static IEnumerable<IEivService> GetServices
            (this IEivServiceRepository self,
             IEnumerable<Configuration>    configurations = null,
             IEnumerable<ElmVersion>       versions = null)
        {
            // If the repo gets called without constraining parameters, then it
            // will try to instantiate all possible combination to versions.
            if (configurations == null || !configurations.Any())
            {
                configurations = new[]
                {
                    Configuration.ElmPivTest,
                    Configuration.ElmPiv
                };
            }

            if (versions == null || !versions.Any())
            {
                versions = new[]
                {
                    ElmVersion.V5,ElmVersion.V4
                };
            }

            // Configurations form the outer loop, so the default order is ElmPivTest V5,
            // ElmPivTest V4, ElmPiv V5, ElmPiv V4.
            foreach (var configuration in configurations)
            {
                foreach (var version in versions)
                {
                    yield return self.GetService(configuration, version);
                }
            }
        }

        public static IEivService GetService(this IEivServiceRepository self,
                                             Configuration               configuration,
                                             ElmVersion                  version)
        {
            // The version goes into the id as a decimal through ToDecimal, so the same
            // Configuration and version always map to an equal key.
            return self.Get(new ConfigurationId(configuration, version.ToDecimal()));
        }
    }
}
