/*
 * Observable bundle of one store service with its error monitor and task-pool completion monitor.
 */
using Alririo.Reactive;
using Quanotra.Swissdec.Storage;
using System;
using System.Reactive;

namespace Quanotra.Swissdec.Services
{
	public interface IStoreServices : IObservable<Unit>, IDisposable
	{
		IStoreService						StoreService { get; }
		IErrorMonitor						ErrorMonitor { get; }
		ITaskPoolCompletionMonitor			TaskPoolCompletionMonitor { get; }
	}
}
