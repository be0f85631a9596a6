using System;
using System.Security.Cryptography.X509Certificates;
using Alririo.Net.Soap;
using Alririo.Xml.Security;
using Quanotra.Swissdec.Security;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// The keys of a Swissdec service for one configuration id: requests are signed with the
    /// client certificate and encrypted for the server certificate; replies are decrypted with the
    /// client certificate and must be signed by the server certificate.
    /// </summary>
    public class CertificateSoapOptionsFactory : ISoapOptionsFactory
    {
        public CertificateSoapOptionsFactory(ConfigurationId configurationId)
        {
            ConfigurationId = configurationId;
        }

        public ConfigurationId ConfigurationId { get; }

        public X509Certificate2 ClientCertificate => Certificate.Get (ConfigurationId, CertificateKind.Client);

        public X509Certificate2 ServerCertificate => Certificate.Get (ConfigurationId, CertificateKind.Server);

        public SoapBuilderOptions CreateBuilderOptions(DateTimeOffset timestamp)
        {
            return new SoapBuilderOptions
            {
                SignatureCertificates = new[] { ClientCertificate },
                EncryptionCertificate = ServerCertificate,
                Timestamp = timestamp,
            };
        }

        public SoapParserOptions CreateParserOptions()
        {
            return new SoapParserOptions
            {
                DecryptionCertificate = ClientCertificate,
                SignatureCertificates = new[] { ServerCertificate },
                RequireSignature = true,
            };
        }

        public override string ToString() => $"{GetType ().Name}({ConfigurationId})";
    }
}
