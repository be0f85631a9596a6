/*
 * Describes one EIV endpoint through a configuration id and a time service. Configuration,
 * version, address and both certificates are derived from that id on every property read, nothing
 * is cached, and the time service falls back to LocalTimeService.Default when none is given.
 */
using Alririo;
using Alririo.Collections;
using Alririo.Reactive;
using Alririo.Security;
using Alririo.Diagnostics;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Security;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Elm.Services
{
	public class EivService : IEivService
	{
		#region Constructors

		/// <summary>
		/// The version enum is turned into a decimal with ToDecimal to build the ConfigurationId,
		/// with Elm40 as the default.
		/// </summary>
		public EivService(Configuration configuration, ElmVersion version = ElmVersion.Elm40, ITimeService localTimeService = null)
			: this(new ConfigurationId(configuration, version.ToDecimal()), localTimeService)
		{
		}

		public EivService(ConfigurationId configurationId, ITimeService localTimeService = null)
		{
			TraceMT.WriteLine(">>>> EivService({0})", configurationId);

			this.ConfigurationId = configurationId;
			this.TimeService = localTimeService ?? LocalTimeService.Default;

			TraceMT.WriteLine("<<<< EivService({0})", configurationId);
		}

		#endregion

		#region IServiceInfo Members

		public ConfigurationId ConfigurationId
		{
			get;
		}

		public ITimeService TimeService
		{
			get;
		}

		#endregion

		#region IEivService Members

		public Configuration Configuration => this.ConfigurationId.Configuration;

		public ElmVersion ElmVersion => this.ConfigurationId.ElmVersion;

		/// <summary>
		/// Looks up the URL for the id on every read and returns a new Uri each time.
		/// </summary>
		public Uri Address => new Uri(EivServiceAddressRepository.GetUrl(this.ConfigurationId));

		/// <summary>
		/// Certificate.Get runs on every read, as it does for the server certificate below.
		/// </summary>
		public X509Certificate2 ClientCertificate => Certificate.Get(this.ConfigurationId, CertificateKind.Client);

		public X509Certificate2 ServerCertificate => Certificate.Get(this.ConfigurationId, CertificateKind.Server);

		#endregion

		#region Object Members

		public override String ToString()
		{
			return this.ConfigurationId.ToString();
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion
	}
}
