/*
 * Keeps one Paul service per id. Get creates the service the first time an id is requested through
 * GetOrAdd, Release hands the id back to the repository, and Dispose disposes the repository.
 */
using System.Collections.Generic;

using Alririo;
using Alririo.Collections;
using Alririo.Diagnostics;


namespace Kle.Services
{
	public class PaulServiceRepository
		: IPaulServiceRepository
	{
		/// <summary>
		/// The factory receives the id being added, and equal ids share the instance stored for
		/// them.
		/// </summary>
		public IPaulService Get(PaulServiceId id) => repo.GetOrAdd(id, _id => new PaulService(_id));


		public void Release(IPaulService service)
		{
			repo.Release(service.Id);
		}


		public void Dispose()
		{
			repo.Dispose();
		}


		public IEnumerator<IPaulService> GetEnumerator() => repo.GetEnumerator();


		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}


		private readonly Repository<PaulServiceId, IPaulService> repo = new Alririo.Collections.Repository<PaulServiceId, IPaulService>();
	}
}
