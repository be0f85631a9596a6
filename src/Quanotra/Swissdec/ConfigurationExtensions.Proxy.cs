using Quanotra.Swissdec.Services;
using System;
using System.Net;

namespace Quanotra.Swissdec
{
    /// <summary>
    /// The <see cref="ConfigurationExtensions"/> class.
    /// </summary>
    public static partial class ConfigurationExtensions
    {
        /// <summary>
        /// Gets the Swissdec proxy server set for the specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="version">The version.</param>
        /// <returns>The proxy's URI object or null.</returns>
        public static Uri GetSwissdecProxy(this Configuration configuration, decimal version)
        {
            // Throws if the repository has no address for this configuration and version, or if
            // the address is not an absolute URI.
            var swissdecUri = new Uri(PivServiceAddressRepository.GetUrl(configuration, version));
            // The system default proxy settings decide which proxy, if any, serves this address.
            var proxyUri = WebRequest.DefaultWebProxy.GetProxy(swissdecUri);

            //  GetProxy() returns the original URI when no proxy server is needed or can be found/tested.

            return (swissdecUri == proxyUri) ? null : proxyUri;
        }

        /// <summary>
        /// Builds a short text for display or logging that says whether a proxy serves the address.
        /// </summary>
        public static string GetSwissdecProxyHint(this Configuration configuration, decimal version)
        {
            var proxyUri = configuration.GetSwissdecProxy(version);
            // The enabled or disabled text reports the ProxyEnvironment.UseProxy setting; it is
            // shown only when a proxy was found.
            var proxyDisabled = Alririo.Net.ProxyEnvironment.UseProxy ? "enabled" : "disabled";

            // A null proxy means GetProxy gave back the service address itself.
            return (proxyUri == null)
                ? $"No proxy"
                : $"Proxy = {proxyUri} ({proxyDisabled})";
        }

        /// <summary>
        /// Builds a short text for display or logging that names the service address of the
        /// configuration at its current version, with the proxy hint; EIV configurations send to
        /// no service, so only their name is given.
        /// </summary>
        public static string GetSwissdecTargetHint(this Configuration configuration)
        {
            if (configuration.IsElmEiv())
            {
                return $"{configuration}";
            }

            var version = configuration.CurrentVersion();

            return $"{PivServiceAddressRepository.GetUrl(configuration, version)} ({configuration.GetSwissdecProxyHint(version)})";
        }
    }
}
