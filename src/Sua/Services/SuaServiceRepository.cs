/*
 * Keeps one SUA service per id. Get creates the service when an id is first requested, Release
 * returns the id to the repository, and Dispose disposes the repository.
 */
using System.Collections.Generic;

using Alririo;
using Alririo.Collections;
using Alririo.Diagnostics;



namespace Sua.Services
{
	public class SuaServiceRepository
		: ISuaServiceRepository
	{
		/// <summary>
		/// The factory receives the id being added, and equal ids, by configuration and location,
		/// share one instance.
		/// </summary>
		public ISuaService Get(SuaServiceId id) => repo.GetOrAdd(id, b => new SuaService(b));


		public void Release(ISuaService service)
		{
			repo.Release(service.Id);
		}


		public void Dispose()
		{
			repo.Dispose();
		}


		public IEnumerator<ISuaService> GetEnumerator() => repo.GetEnumerator();


		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}


		private readonly Repository<SuaServiceId, ISuaService> repo = new Alririo.Collections.Repository<SuaServiceId, ISuaService>();
	}
}
