/*
 * Describes one EIV endpoint as a ConfigurationId (configuration plus ELM version) and a time
 * service. The address and the client and server certificates are looked up from that id on every
 * property read and are never cached. The two constructors differ only in whether the caller
 * passes the ConfigurationId or lets it be built from a configuration and an ELM version.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using Alririo;
using Alririo.Diagnostics;
using Alririo.Reactive;
using Alririo.Security;

using Quanotra.Swissdec.Security;

namespace Quanotra.Swissdec.Services
{
    public class EivService : IEivService
    {
        public EivService(Configuration configuration, ElmVersion version = ElmVersions.Default, ITimeService localTimeService = null)
            : this (new ConfigurationId (configuration, ElmVersions.ToDecimal (version)), localTimeService)
        {
        }
        public EivService(ConfigurationId configurationId, ITimeService localTimeService = null)
        {
            TraceMT.WriteLine (">>>> EivService({0})", configurationId);
            this.ConfigurationId = configurationId;
            // A null argument falls back to LocalTimeService.Default, so callers that pass nothing
            // share that service.
            this.TimeService     = localTimeService ?? LocalTimeService.Default;
            TraceMT.WriteLine ("<<<< EivService({0})", configurationId);
        }

        public ConfigurationId ConfigurationId
        {
            get;
            private set;
        }
        public Configuration Configuration
        {
            get
            {
                return this.ConfigurationId.Configuration;
            }
        }
        public ElmVersion ElmVersion
        {
            get
            {
                return this.ConfigurationId.ElmVersion;
            }
        }
        public Uri Address
        {
            get
            {
                // Builds a new Uri on each read. A malformed URL string from the repository
                // surfaces here as a UriFormatException.
                return new Uri (EivServiceAddressRepository.GetUrl (this.ConfigurationId));
            }
        }
        public X509Certificate2 ClientCertificate
        {
            get
            {
                return Certificate.Get (this.ConfigurationId, CertificateKind.Client);
            }
        }
        public X509Certificate2 ServerCertificate
        {
            get
            {
                return Certificate.Get (this.ConfigurationId, CertificateKind.Server);
            }
        }
        public ITimeService TimeService
        {
            get;
            private set;
        }

        #region IDisposable Members

        /// <summary>
        /// Releases nothing, because the instance holds no resources of its own; disposing only
        /// writes a trace line.
        /// </summary>
        public void Dispose()
        {
            TraceMT.WriteLine ("<< EivService[{0}].Dispose()", this.ConfigurationId);
        }

        #endregion
    }
}
