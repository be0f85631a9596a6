/*
 * Shares one store service per store location. The first Get for a location borrows an error
 * monitor from the error monitor repository and builds the service with it. Release returns that
 * monitor only once the repository reports no remaining holders.
 */
using Alririo.Collections;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;

namespace Elm.Services
{
	public class StoreServiceRepository : IStoreServiceRepository
	{
		#region Constructors

		public StoreServiceRepository(IErrorMonitorRepository errorMonitorRepository)
		{
			this.errorMonitorRepository = errorMonitorRepository;
		}


		#endregion

		#region IStoreServiceRepository Members

		public IStoreService Get(IStoreNodeLocation storeLocation, CaseSettings defaultCaseSettings = null, Boolean stowOnDisposal = false)
		{
			// The factory runs only for a new location, so the settings and stow flag of later
			// calls for that location are ignored.
			return this.repo.GetOrAdd(storeLocation, location =>
				{
					var errorMonitor = this.errorMonitorRepository.Get();
					return new StoreService(location, defaultCaseSettings, errorMonitor, stowOnDisposal);
				});
		}

		public void Release(IStoreService service)
		{
			// A result of 0 balances the single errorMonitorRepository.Get made in the factory
			// above.
			if (this.repo.Release(service.StoreId.Location) == 0)
			{
				this.errorMonitorRepository.Release(service.ErrorMonitor);
			}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			this.repo.Dispose();
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator<IStoreService> GetEnumerator()
		{
			return this.repo.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region Private Fields

		private readonly IErrorMonitorRepository errorMonitorRepository;

		private readonly Repository<IStoreNodeLocation, IStoreService> repo = new Repository<IStoreNodeLocation, IStoreService>();

		#endregion
	}


}
