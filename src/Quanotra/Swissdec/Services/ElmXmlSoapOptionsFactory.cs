namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// The keys of the ELM distributor for one configuration id.
    /// </summary>
    public class ElmXmlSoapOptionsFactory : CertificateSoapOptionsFactory
    {
        public ElmXmlSoapOptionsFactory(ConfigurationId configurationId)
            : base (configurationId)
        {
        }
    }
}
