/*
 * Describes a service endpoint for one configuration: its ID, ELM version, address, client and
 * server certificates, and time service.
 */
using Alririo;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Quanotra.Swissdec.Services
{
	public interface IEivService : IDisposable
	{
		ConfigurationId		ConfigurationId { get; }
		Configuration		Configuration { get; }
		ElmVersion			ElmVersion { get; }
		Uri					Address { get; }
		X509Certificate2	ClientCertificate { get; }
		X509Certificate2	ServerCertificate { get; }
		ITimeService		TimeService { get; }
	}
}
