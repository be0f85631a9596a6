/*
 * Keeps one IPaulService per PaulServiceId in a keyed Repository. Get either returns the service
 * stored for the id or builds a new PaulService from it. Release goes by the service's Id, Dispose
 * disposes the stored services, and enumeration lists them.
 */
using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Linq;


using System.Collections;
using System.Collections.Generic;
using System.Composition;

namespace Quanotra.Swissdec.Services
{
	[Export (typeof (IPaulServiceRepository))]
	public class PaulServiceRepository : IPaulServiceRepository
	{
		public IPaulService Get(PaulServiceId id)
		{
			return this.repo.GetOrAdd (id, _id => new PaulService (_id));
		}

		public void Release(IPaulService service)
		{
			this.repo.Release (service.Id);
		}

		public void Dispose()
		{
			TraceMT.WriteLine (">> PaulServiceRepository.Dispose()");
			this.repo.Values.Dispose ();
			TraceMT.WriteLine (">> PaulServiceRepository.Dispose()");
		}

		public IEnumerator<IPaulService> GetEnumerator()
		{
			return this.repo.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}

		readonly Repository<PaulServiceId, IPaulService> repo = new Repository<PaulServiceId, IPaulService> ();
	}
}
