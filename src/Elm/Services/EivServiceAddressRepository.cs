/*
 * Resolves the EIV service address for an ELM configuration and version. The ConfigurationId
 * overload splits the id and passes its parts on, the configuration must be Prod, and the version
 * then picks a resource string.
 */
using Quanotra.Swissdec;
using Quanotra.Swissdec.Properties;
using System;

namespace Elm.Services
{
    /// <summary>
    /// The <see cref="EivServiceAddressRepository"/> returns the neceesary URL for ELMs.
    /// </summary>
    public static class EivServiceAddressRepository
    {
        public static string GetUrl(ConfigurationId configurationId)
        {
            return EivServiceAddressRepository.GetUrl(configurationId.Configuration, configurationId.Version);
        }

        public static string GetUrl(Configuration configuration, decimal version)
        {
            switch (configuration)
            {
                case Configuration.Prod:
                    return EivServiceAddressRepository.GetReleaseUrl(version);
                // Any configuration other than Prod throws InvalidOperationException before the
                // version is looked at.
                default:
                    throw new InvalidOperationException();
            }
        }

        public static string GetReleaseUrl(decimal version)
        {
            // Decimal equality ignores trailing zeros, so 4.00M also matches; any version but 4 or
            // 5 throws NotImplementedException.
            if (version == 4.0M)
            {
                return Resources.UrlProdEivElm4;
            }
            else if (version == 5.0M)
            {
                return Resources.UrlProdEivElm5;
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
