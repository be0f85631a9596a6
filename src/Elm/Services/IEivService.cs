/*
 * Describes an Eiv service: configuration, ELM version, address, client and server certificates
 * and time service, plus a repository that looks services up by configuration id and releases
 * them.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Alririo;
using Quanotra.Swissdec;

namespace Elm.Services
{
	public interface IEivService : IDisposable
	{
		ConfigurationId ConfigurationId { get; }

		Configuration Configuration { get; }

		ElmVersion ElmVersion { get; }

		Uri Address { get; }

		X509Certificate2 ClientCertificate { get; }

		X509Certificate2 ServerCertificate { get; }

		ITimeService TimeService { get; }
	}

	public interface IEivServiceRepository : IEnumerable<IEivService>, IDisposable
	{
		IEivService Get(ConfigurationId configurationId);

		void Release(IEivService service);
	}
}
