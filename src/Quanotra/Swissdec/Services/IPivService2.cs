/*
 * A Piv service built around a SOAP HTTP service: reports connection states and local and remote
 * time services, and runs ping and interop checks taking a time service and trace flag.
 */
using System;
using Alririo;
using Alririo.Net;

namespace Quanotra.Swissdec.Services
{
	public interface IPivService2 : IDisposable
	{
		ConfigurationId ConfigurationId { get; }

		Alririo.Net.Soap.SoapHttpService SoapService { get; }

		IObservable<IConnectionState> ConnectionStates { get; }

		ITimeService LocalTimeService { get; }

		ITimeService RemoteTimeService { get; }
		
		IObservable<ITimeService> RemoteTimeServices { get; }

		IObservable<IConnectionState> Ping(ITimeService timeService, bool trace = false);

		IObservable<ICheckInteropState> CheckInterop(ITimeService timeService, decimal? secondOperand, bool trace = false);
	}
}
