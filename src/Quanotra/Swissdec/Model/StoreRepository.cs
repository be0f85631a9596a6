/*
 * Keeps one Store per store node location, so services that point at the same location share one
 * loaded store. Get loads a store with Store.Load only when the repository holds none for that
 * location. Release passes the store's id location back to the repository. Dispose disposes the
 * values the repository holds.
 */
using Alririo.Linq;
using Alririo.Collections;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using Alririo.Diagnostics;
using System;
using System.Composition;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Model
{
	[Export(typeof(IStoreRepository))]
	public class StoreRepository :
		IStoreRepository,
		IDisposable,
		IEnumerable<Store>
	{
		private readonly Repository<IStoreNodeLocation, Store> repo
			= new Repository<IStoreNodeLocation, Store>();


		public Store Get(IElmServices services)
		{
			// The key is the location of the service's store id, so Store.Load runs only when no
			// store is held for it.
			return this.repo.GetOrAdd
			(
				services.StoreService.StoreId.Location,
				location => Store.Load(services)
			);
		}


		public void Release(Store store)
		{
			this.repo.Release(store.Id.Location);
		}


		public void Dispose()
		{
			TraceMT.WriteLine(">> StoreRepository.Dispose()");
			this.repo.Values.Dispose();
			TraceMT.WriteLine("<< StoreRepository.Dispose()");
		}


		public IEnumerator<Store> GetEnumerator()
		{
			return this.repo.GetEnumerator();
		}


		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
