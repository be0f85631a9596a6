using Quanotra.Swissdec.Services;
using System;

namespace Quanotra.Swissdec
{
    /// <summary>
    /// The <see cref="ConfigurationIdExtensions"/> class.
    /// </summary>
    public static class ConfigurationIdExtensions
    {
        /// <summary>
        /// Gets the swissdec address associated to the specified configuration id.
        /// </summary>
        /// <param name="self">The self.</param>
        /// <returns>A URI object.</returns>
        public static Uri GetSwissdecAddress(this ConfigurationId self)
        {
            // Throws if the repository has no address for this id or if it is not an absolute URI.
            return new Uri(PivServiceAddressRepository.GetUrl(self));
        }

        /// <summary>
        /// Same hint as the Configuration overload, taking its version from the id.
        /// </summary>
        public static string GetSwissdecProxyHint(this ConfigurationId self)
        {
            return self.Configuration.GetSwissdecProxyHint(self.Version);
        }
    }
}
