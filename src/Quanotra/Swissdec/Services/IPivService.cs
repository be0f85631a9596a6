/*
 * Obsolete Piv contract joining endpoint and security interfaces with configuration, service kind,
 * ELM version, channel, a local time service, observable server time services and connection
 * states.
 */
using System;
using Alririo;
using Alririo.Net;
using Alririo.Security;
using Elm;
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Services
{
	[Obsolete ("Use IPivService2 instead")]
	public interface IPivService : IEndpoint, ISecure
	{
		ConfigurationId ConfigurationId { get; }

		Configuration Configuration { get; }

		ServiceKind ServiceKind { get; }

		ElmVersion ElmVersion { get; }

		IEndpointChannel Channel { get; }

		ITimeService LocalTimeService { get; }

		IObservable<ITimeService> ServerTimeService { get; }

		IObservable<ITimeService> CurrentServerTimeService { get; }
		
		IObservable<IConnectionState> ConnectionStates { get; }
	}
}
