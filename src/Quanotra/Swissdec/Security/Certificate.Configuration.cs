using Alririo.Security;

namespace Quanotra.Swissdec.Security
{
    /// <summary>
    /// Picks the certificate of a configuration.
    /// </summary>
    public partial class Certificate
    {
        /// <summary>
        /// Release-side configurations (see ConfigurationExtensions.HasProdCertificate) use the
        /// production certificate of their version, every other configuration the test certificate.
        /// </summary>
        private static Certificate GetCertificate(ConfigurationId configurationId, CertificateKind kind)
        {
            if (!configurationId.Configuration.HasProdCertificate())
            {
                return Certificate.GetTestCertificate(kind);
            }

            // Production certificates are not embedded in every build; their fields then hold null
            // (see LoadCertificate) and the configuration is refused here.
            if (!Certificate.HasProductionCertificate(configurationId.Version))
            {
                var reason = SignatureException.Reasons.ConfigurationInvalid;
                var message = $"No production certificate for {configurationId}";

                throw new SignatureException(reason, message);
            }

            return Certificate.GetProductionCertificate(configurationId.Version, kind);
        }

        /// <summary>
        /// Versions without production certificates at all are left to GetProductionCertificate.
        /// </summary>
        private static bool HasProductionCertificate(decimal version)
        {
            if (version == 3.0M)
            {
                return Certificate.V3ProductionClient != null && Certificate.V3ProductionServer != null;
            }
            else if (version == 4.0M)
            {
                return Certificate.V4ProductionClient != null && Certificate.V4ProductionServer != null;
            }
            else if (version == 5.0M)
            {
                return Certificate.V5ProductionClient != null && Certificate.V5ProductionServer != null;
            }

            return true;
        }
    }
}
