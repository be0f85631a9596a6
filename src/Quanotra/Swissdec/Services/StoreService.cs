/*
 * Holds one store and runs each change to it through a hand-off subject. A modification takes the
 * current store from writeStoreSubject, runs on the task pool, and gives a store back: the new one
 * on success, the old one after a failure. A non-null result yields a store that is versioned and
 * published to readStoreSubject, which readers see through CurrentStore and StoreSequence. The
 * constructor seeds the hand-off with an empty store and starts the file load as the first
 * modification; that subscription lasts until disposal.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using Alririo.Diagnostics;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Storage.Files;

namespace Quanotra.Swissdec.Services
{
	public class StoreService : IStoreService, IObservable<Unit>, IDisposable
	{
		public StoreService(IStoreNodeLocation storeLocation, CaseSettings defaultCaseSettings = null, IErrorMonitor errorMonitor = null, Alririo.Reactive.ITaskPoolCompletionMonitor taskPoolCompletionMonitor = null, bool stowOnDisposal = false)
		{
			this.StoreId						= new StoreId (storeLocation);

			if (stowOnDisposal)
			{
				// Registered first, so it runs before the subjects and monitors registered below
				// are disposed.
				this.disposable.Add (Disposable.Create (() =>
				{
					// Takes the latest published store, if any, without waiting. Because stowing
					// happens inside disposal, disposing before any store exists stows nothing.
					IStore store = null;
					this.CurrentStore.Subscribe (s => store = s).Dispose ();
					if (store == null)
					{
						return;
					}
					store.Stow ();
				}));
			}

			// Monitors created here are owned and disposed by this service; monitors passed in are
			// left to the caller.
			if (errorMonitor == null)
			{
				errorMonitor = new ErrorMonitor ();

				this.disposable.Add (errorMonitor);
			}

			this.ErrorMonitor					= errorMonitor;

			if (taskPoolCompletionMonitor == null)
			{
				taskPoolCompletionMonitor = Alririo.Reactive.TaskPoolCompletionMonitor.Create ();

				this.disposable.Add (taskPoolCompletionMonitor);
			}

			this.TaskPoolCompletionMonitor		= taskPoolCompletionMonitor;

			this.disposable.Add (this.readStoreSubject);
			this.disposable.Add (this.writeStoreSubject);

			// The seed gives the first modification, the load, a store to start from.
			this.writeStoreSubject.OnNext (Store.Nil);

			this.disposable.Add (this.Load (defaultCaseSettings).Subscribe ());
		}

		public StoreId					StoreId
		{
			get;
		}

		public IObservable<IStore>		CurrentStore
		{
			get
			{
				// Buffer size one: a subscriber gets the latest published store, or waits until
				// the load publishes one.
				return this.readStoreSubject.Take (1);
			}
		}

		public IObservable<IStore>		StoreSequence
		{
			get
			{
				return this.readStoreSubject;
			}
		}

		public IErrorMonitor			ErrorMonitor
		{
			get;
		}

		public Alririo.Reactive.ITaskPoolCompletionMonitor		TaskPoolCompletionMonitor
		{
			get;
		}

		public IObservable<TResult>		ModifyAsync<TResult>(Func<IStore, CancellationToken, TResult> modifyStore, Func<TResult, IStore> storeSelector)
		{
			// Cold: nothing runs until subscribed, and each subscription reacts to stores that
			// arrive on writeStoreSubject.
			return Observable.Create<TResult> (o =>
			{
				return this.writeStoreSubject
					.SelectMany (store =>
					{
						return this.TaskPoolCompletionMonitor
							.StartAsync (ct => Task.Run (() => this.Modify (store, modifyStore, storeSelector, ct), ct))
							.Catch<TResult, Exception> (e =>
							{
								o.OnError (e);
								this.writeStoreSubject.OnNext (store);
								return Observable.Empty<TResult> ();
							});
					})
					.Subscribe (o.OnNext, o.OnError, o.OnCompleted);
			});
		}

		public IDisposable				Subscribe(IObserver<Unit> observer)
		{
			return this.TaskPoolCompletionMonitor.Subscribe (observer);
		}

		public void						Dispose()
		{
			TraceMT.WriteLine (">> StoreService[{0}].Dispose()", this.StoreId);

			this.disposable.Dispose ();

			TraceMT.WriteLine ("<< StoreService[{0}].Dispose()", this.StoreId);
		}


		private static IStore LoadRaw(StoreId storeId, CaseSettings defaultCaseSettings, CancellationToken ct)
		{
			return FileStore
				.Create (storeId, defaultCaseSettings, ct)
				.ChangeSchemes (drawerScheme: null, caseScheme: null, manifestScheme: null, documentScheme: null);
		}
		
		private static IStore IncrementVersionSafe(IStore currentStore, IStore newStore)
		{
			// The load also passes through here with Store.Nil as the current store, so the loaded
			// store must match Nil's generation.
			if (currentStore.Generation != newStore.Generation)
			{
				throw new InvalidOperationException ("New store not compatible with current store");
			}

			return newStore
				.IncrementVersion ();
		}


		private IObservable<IStore> Load(CaseSettings defaultCaseSettings)
		{
			return this
				.ModifyAsync ((store, ct) => LoadRaw (this.StoreId, defaultCaseSettings, ct), b => b);
		}

		private TResult Modify<TResult>(IStore store, Func<IStore, CancellationToken, TResult> modifyStore, Func<TResult, IStore> storeSelector, CancellationToken cancellationToken)
		{
			// A null result leaves the store as it was: nothing is published to readers, but the
			// same store still goes back to writeStoreSubject.
			var result = modifyStore (store, cancellationToken);

			if (result != null)
			{
				// storeSelector picks the store out of the result; Load passes the identity
				// because its result is the store.
				store = StoreService
					.IncrementVersionSafe (store, storeSelector (result));

				this.readStoreSubject.OnNext (store);
			}

			// Pushing the store back lets the next modification start from it.
			this.writeStoreSubject.OnNext (store);

			return result;
		}

		private readonly CompositeDisposable				disposable					= new CompositeDisposable ();
		private readonly ReplaySubject<IStore>				readStoreSubject			= new ReplaySubject<IStore> (1);
		private readonly Alririo.Reactive.Subjects.DistributionSubject<IStore>	writeStoreSubject		= new Alririo.Reactive.Subjects.DistributionSubject<IStore> ();
	}
}
