/*
 * Owns the error-monitor, task-pool completion monitor and store service repositories as one
 * disposable unit. Missing repositories are created here, and a created store repository gets the
 * same two monitor repositories. Subscribers receive the task-pool monitor notifications, and
 * enumeration lists every item held by the three repositories.
 */
using Alririo.Reactive;

using Quanotra.Swissdec.Services;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;

namespace Quanotra.Swissdec.Services
{
	public class StoreServicesRepositories : IStoreServicesRepositories, IEnumerable<object>
	{
		public StoreServicesRepositories(
			IErrorMonitorRepository errorMonitorRepository = null,
			ITaskPoolCompletionMonitorRepository taskPoolCompletionMonitorRepository = null,
			IStoreServiceRepository storeServiceRepository = null)
		{

			this.ErrorMonitorRepository = errorMonitorRepository ?? new ErrorMonitorRepository ();
			this.TaskPoolCompletionMonitorRepository = taskPoolCompletionMonitorRepository ?? new TaskPoolCompletionMonitorRepository ();
			// When a store service repository is passed in, it keeps whatever monitor repositories
			// it was built with, and those may differ from the two exposed here.
			this.StoreServiceRepository = storeServiceRepository ?? new StoreServiceRepository (
				this.ErrorMonitorRepository,
				this.TaskPoolCompletionMonitorRepository);

			// CompositeDisposable disposes in the order items were added, so the store services go
			// first and the monitor repositories they draw from go after. Passed-in repositories
			// are added as well, so this object disposes them too.
			disposable.Add (this.StoreServiceRepository);
			disposable.Add (this.TaskPoolCompletionMonitorRepository);
			disposable.Add (this.ErrorMonitorRepository);
		}

		public IErrorMonitorRepository ErrorMonitorRepository { get; }

		public ITaskPoolCompletionMonitorRepository TaskPoolCompletionMonitorRepository { get; }

		public IStoreServiceRepository StoreServiceRepository { get; }

		/// <summary>
		/// Subscriptions go straight to the task-pool completion monitor repository; this class
		/// emits nothing itself.
		/// </summary>
		public IDisposable Subscribe(IObserver<Unit> observer)
		{
			return this.TaskPoolCompletionMonitorRepository.Subscribe (observer);
		}

		public void Dispose()
		{
			this.disposable.Dispose ();
		}
		
		public IEnumerator<object> GetEnumerator()
		{
			return this.Items.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}

		/// <summary>
		/// Lets subclasses add their own disposables so that they are released together with the
		/// three repositories.
		/// </summary>
		protected CompositeDisposable Disposable
		{
			get
			{
				return this.disposable;
			}
		}

		/// <summary>
		/// Error monitors come first, then task-pool monitors, then store services. Subclasses can
		/// override this to enumerate more objects.
		/// </summary>
		protected virtual IEnumerable<object> Items
		{
			get
			{
				return this.ErrorMonitorRepository.Cast<object> ()
					.Concat (this.TaskPoolCompletionMonitorRepository)
					.Concat (this.StoreServiceRepository);
			}
		}

		readonly CompositeDisposable disposable = new CompositeDisposable ();
	}
}
