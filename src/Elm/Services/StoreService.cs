/*
 * Keeps one store loaded from files and changes it one modification at a time through observables.
 * A modification takes a store emitted by the write subject, runs on the thread pool, and, when it
 * yields a result, publishes that result's version-incremented store on the read subject, which
 * replays the latest store to readers. Every outcome pushes a store back onto the write subject.
 * The constructor seeds that subject with the empty store and starts the file load as the first
 * modification.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Alririo.Diagnostics;
using Alririo.Reactive.Subjects;
using Elm.Storage;
using Elm.Storage.Files;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;

namespace Elm.Services
{

	/// <summary>
	/// Provides the concurrent modification of a store instance.
	/// </summary>
	public class StoreService : IStoreService
	{
		public StoreService
		(
			IStoreNodeLocation storeLocation,
			CaseSettings defaultCaseSettings = null,
			IErrorMonitor errorMonitor = null,
			bool stowOnDisposal = false
		)
		{
			this.StoreId = new StoreId (storeLocation);

			// Disposal waits up to one second for the current store and stows it; this is added
			// before the subjects, and CompositeDisposable disposes in insertion order.
			if (stowOnDisposal)
			{
				this.disposable.Add
				 (
					Disposable.Create
					 (
						() =>
						{
							var task = this.CurrentStore.ToTask ();

							if (task.Wait (1000))
							{
								task.Result?.Stow ();
							}
							else
							{
								TraceMT.WriteLine ("Warning: store seems stalled.");
							}
						}
					 )
				 );
			}

			// A monitor is created and disposed here only when none is supplied.
			if (errorMonitor == null)
			{
				errorMonitor = new ErrorMonitor ();
				this.disposable.Add (errorMonitor);
			}

			this.ErrorMonitor = errorMonitor;

			this.disposable.Add (this.readStoreSubject);
			this.disposable.Add (this.writeStoreSubject);

			// Seeds the write subject so the load below has a store to modify.
			this.writeStoreSubject.OnNext (Store.Nil);

			this.disposable.Add
			 (
				this.Load (defaultCaseSettings)
					.Subscribe ()
			 );
		}


		public StoreId StoreId { get; }

		public IObservable<IStore> CurrentStore => this.readStoreSubject.Take (1);

		public IObservable<IStore> StoreSequence => this.readStoreSubject;

		public IErrorMonitor ErrorMonitor { get; }


		/// <summary>
		/// Each store from the write subject starts Modify on the thread pool with StartAsync's
		/// token, which cancels when the subscription is disposed.
		/// </summary>
		public IObservable<TResult> ModifyAsync<TResult> (Func<IStore, CancellationToken, TResult> modifyStore, Func<TResult, IStore> storeSelector)
		{
			return
				Observable.Create<TResult>
				(
					o => this.writeStoreSubject.SelectMany
					(
						store => Observable.StartAsync (ct => Task.Run (() => this.Modify (store, modifyStore, storeSelector, ct), ct)).Catch
						(
							(Exception e) =>
							{
								// The failure goes to this subscriber and the unmodified store is
								// pushed back onto the write subject.
								o.OnError (e);
								this.writeStoreSubject.OnNext (store);

								return Observable.Empty<TResult> ();
							}
						)
					)
					.Subscribe (o.OnNext, o.OnError, o.OnCompleted)
				);
		}

		public override string ToString()
		{
			return string.Format ("{0}[{1}]", nameof (StoreService), this.StoreId);
		}

		public void Dispose()
		{
			this.disposable.Dispose ();
		}


		private static IStore LoadRaw(StoreId storeId, CaseSettings defaultCaseSettings, CancellationToken ct)
		{
			var fileStore = FileStore.Create (storeId, defaultCaseSettings, ct);

			return
				fileStore.ChangeSchemes
				 (
					drawerScheme: null,
					caseScheme: null,
					caseManifestScheme: null,
					documentScheme: null
				 );
		}

		private static IStore IncrementVersionSafe(IStore currentStore, IStore newStore)
		{
			// Refuses a store of another generation; otherwise its version is incremented before
			// publishing.
			if (currentStore.Generation != newStore.Generation)
			{
				throw new InvalidOperationException ("New store not compatible with current store");
			}

			return newStore.IncrementVersion ();
		}

		private IObservable<IStore> Load(CaseSettings defaultCaseSettings)
		{
			return
				this.ModifyAsync
				(
					(store, ct) => LoadRaw (this.StoreId, defaultCaseSettings, ct),
					b => b
				);
		}

		private TResult Modify<TResult>(IStore store, Func<IStore, CancellationToken, TResult> modifyStore, Func<TResult, IStore> storeSelector, CancellationToken cancellationToken)
		{
			var result		= modifyStore (store, cancellationToken);

			// A null result means no change: readers are not notified and the original store goes
			// back. For example, CreateActiveCase returns null for a null request.
			if (result != null)
			{
				store			= IncrementVersionSafe (store, storeSelector (result));
				this.readStoreSubject.OnNext (store);
			}

			this.writeStoreSubject.OnNext (store);

			return result;
		}


		private readonly CompositeDisposable			disposable				= new CompositeDisposable ();
		private readonly ReplaySubject<IStore>			readStoreSubject		= new ReplaySubject<IStore> (1);
		private readonly DistributionSubject<IStore>	writeStoreSubject		= new DistributionSubject<IStore> ();
	}
}
