/*
 * Observable store service identified by StoreId, exposing its error and task-pool completion
 * monitors, the current store and the sequence of stores. ModifyAsync takes a factory that makes a
 * result from a store and a cancellation token, plus getStore, which maps that result to an
 * IStore.
 */
using Alririo;
using Alririo.Reactive;
using Quanotra.Swissdec.Storage;
using System;
using System.Reactive;

namespace Quanotra.Swissdec.Services
{
	public interface IStoreService : IObservable<Unit>, IDisposable
	{
		Quanotra.Swissdec.Storage.StoreId		StoreId { get; }
		IErrorMonitor							ErrorMonitor { get; }
		ITaskPoolCompletionMonitor				TaskPoolCompletionMonitor { get; }
		IObservable<IStore>						CurrentStore { get; }
		IObservable<IStore>						StoreSequence { get; }

		IObservable<TResult> ModifyAsync<TResult>(Func<IStore, System.Threading.CancellationToken, TResult> factory, Func<TResult, IStore> getStore);
	}
}
