using Quanotra.Swissdec;
using Quanotra.Swissdec.Services;

namespace Kle.Data
{
    /// <summary>
    /// The keys of the KLE (IncidentDeclaration 20180901) service for one configuration id.
    /// </summary>
    public class KleSoapOptionsFactory : CertificateSoapOptionsFactory
    {
        public KleSoapOptionsFactory(ConfigurationId configurationId)
            : base (configurationId)
        {
        }
    }
}
