using System;
using System.Threading;
using Elm.Storage;
using Quanotra.Swissdec.Storage;

namespace Elm.Services
{
	/// <summary>
	/// Provides the concurrent modification of a store instance.
	/// </summary>
	public interface IStoreService : IDisposable
	{
		StoreId StoreId { get; }

		IErrorMonitor ErrorMonitor { get; }

		IObservable<IStore> CurrentStore { get; }

		IObservable<IStore> StoreSequence { get; }

		/// <summary>
		/// getStore extracts from the result the store that replaces the current one; a null result
		/// leaves the store unchanged.
		/// </summary>
		IObservable<TResult> ModifyAsync<TResult>(Func<IStore, CancellationToken, TResult> factory, Func<TResult, IStore> getStore);
	}
}
