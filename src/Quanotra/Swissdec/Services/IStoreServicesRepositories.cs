/*
 * Observable, disposable bundle of the three repositories behind store services: error monitors,
 * task-pool completion monitors and store services.
 */
using Alririo.Reactive;
using Quanotra.Swissdec.Storage;
using System;
using System.Reactive;

namespace Quanotra.Swissdec.Services
{
	public interface IStoreServicesRepositories : IObservable<Unit>, IDisposable
	{
		IErrorMonitorRepository			ErrorMonitorRepository { get; }
		ITaskPoolCompletionMonitorRepository	TaskPoolCompletionMonitorRepository { get; }
		IStoreServiceRepository			StoreServiceRepository { get; }
	}
}
