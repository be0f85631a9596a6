/*
 * Resolves the service address for a configuration and standard version. The ConfigurationId
 * overload unpacks into the (Configuration, decimal) overload, which handles only Release and
 * passes the version to GetReleaseUrl. Any other configuration throws InvalidOperationException.
 */
using System;

namespace Quanotra.Swissdec.Services
{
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
                case Configuration.Release:
                    return EivServiceAddressRepository.GetReleaseUrl(version);

                default:
                    throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// Maps a standard version to its release address. Only 4.0 and 5.0 are mapped;
        /// decimal equality means 4.00 also matches 4.0.
        /// </summary>
        public static string GetReleaseUrl(decimal version)
        {
            if (version == 4.0M)
            {
                return Quanotra.Swissdec.Properties.Resources.UrlProdEivElm4;
            }
            else if (version == 5.0M)
            {
                return Quanotra.Swissdec.Properties.Resources.UrlProdEivElm5;
            }
            else if (version > 2.2M)
            {
                // Unmapped versions above 2.2, such as 3.0 or 4.1, throw NotImplementedException
                // here.
                throw new System.NotImplementedException();
            }
            else
            {
                // Versions of 2.2 or lower, including 2.2 itself, throw InvalidOperationException
                // instead.
                throw new System.InvalidOperationException();
            }
        }

        
    }
}
