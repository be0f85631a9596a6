/*
 * Keeps one ICompletionService per CompletionKind in a keyed Repository. Get either returns the
 * service stored for that kind or builds a new CompletionService for it. Release passes the
 * service's Kind back to the repository, Dispose disposes the stored services, and enumeration
 * lists them.
 */
using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Linq;

using System.Collections;
using System.Collections.Generic;
using System.Composition;

namespace Quanotra.Swissdec.Services
{
	[Export (typeof (ICompletionServiceRepository))]
	public class CompletionServiceRepository : ICompletionServiceRepository
	{
		public ICompletionService Get(CompletionKind serviceKind)
		{
			return this.repo.GetOrAdd (serviceKind, kind => new CompletionService (kind));
		}

		public void Release(ICompletionService service)
		{
			this.repo.Release (service.Kind);
		}

		public void Dispose()
		{
			TraceMT.WriteLine (">> CompletionServiceRepository.Dispose()");
			this.repo.Values.Dispose ();
			TraceMT.WriteLine (">> CompletionServiceRepository.Dispose()");
		}

		public IEnumerator<ICompletionService> GetEnumerator()
		{
			return this.repo.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}

		readonly Repository<CompletionKind, ICompletionService> repo = new Repository<CompletionKind, ICompletionService> ();
	}
}
