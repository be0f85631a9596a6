/*
 * Keeps one IStoreService per store location and wires each new StoreService to an error monitor
 * and a task-pool completion monitor taken from the injected repositories. Get and Release must be
 * paired per location. The monitors are handed back to their repositories only when Release
 * reports that the last reference to a service has gone.
 */
using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Linq;
using Alririo.Reactive;

using Quanotra.Swissdec.Storage;

using System.Collections;
using System.Collections.Generic;
using System.Composition;

namespace Quanotra.Swissdec.Services
{
	[Export (typeof (IStoreServiceRepository))]
	public class StoreServiceRepository : IStoreServiceRepository
	{
		public StoreServiceRepository(
			IErrorMonitorRepository errorMonitorRepository,
			ITaskPoolCompletionMonitorRepository taskPoolCompletionMonitorRepository)
		{
			this.errorMonitorRepository = errorMonitorRepository;
			this.taskPoolCompletionMonitorRepository = taskPoolCompletionMonitorRepository;
		}

		/// <summary>
		/// The factory runs only when the location has no stored service, so defaultCaseSettings,
		/// kind and stowOnDisposal are used only by the first Get for a location. Later calls
		/// receive the existing service unchanged, and only that first call takes a monitor from
		/// each repository.
		/// </summary>
		public IStoreService Get(IStoreNodeLocation storeLocation, CaseSettings defaultCaseSettings = null, TaskPoolCompletionMonitorKind? kind = null, bool stowOnDisposal = false)
		{
			return this.repo.GetOrAdd (storeLocation, location =>
			{
				var em = this.errorMonitorRepository.Get ();
				var tpm = this.taskPoolCompletionMonitorRepository.Get (kind);
				return new StoreService (location, defaultCaseSettings, em, tpm, stowOnDisposal);
			});
		}

		public void Release(IStoreService service)
		{
			// Release returns the stored service and its remaining reference count. The monitors
			// are released only when a service came back and the count is zero, which balances the
			// single Get made for each in the factory.
			var final = this.repo.Release (service.StoreId.Location, out var refCount);

			if (final != null && refCount == 0)
			{
				this.errorMonitorRepository.Release (service.ErrorMonitor);
				this.taskPoolCompletionMonitorRepository.Release (service.TaskPoolCompletionMonitor);
			}
        }

		public void Dispose()
		{
			TraceMT.WriteLine (">> StoreServiceRepository.Dispose()");
			this.repo.Values.Dispose ();
			TraceMT.WriteLine ("<< StoreServiceRepository.Dispose()");
		}

		public IEnumerator<IStoreService> GetEnumerator()
		{
			return this.repo.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}

		readonly IErrorMonitorRepository errorMonitorRepository;
		readonly ITaskPoolCompletionMonitorRepository taskPoolCompletionMonitorRepository;
		readonly Repository<IStoreNodeLocation, IStoreService> repo = new Repository<IStoreNodeLocation, IStoreService> ();
	}
}
