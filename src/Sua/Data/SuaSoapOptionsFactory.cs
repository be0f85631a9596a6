using Quanotra.Swissdec;
using Quanotra.Swissdec.Services;

namespace Sua.Data
{
    /// <summary>
    /// The keys of the SUA (OrganizationAuthentication 20190301) service for one configuration id.
    /// </summary>
    public class SuaSoapOptionsFactory : CertificateSoapOptionsFactory
    {
        public SuaSoapOptionsFactory(ConfigurationId configurationId)
            : base (configurationId)
        {
        }
    }
}
