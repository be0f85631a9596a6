/*
 * Holds a single IErrorMonitor in a SingleValueRepository, created by the factory on the first Get
 * and returned by later ones. Release hands the monitor instance back. Dispose disposes the
 * repository itself rather than only its values, and enumeration goes through the same repository.
 */
using Alririo.Collections;
using Alririo.Diagnostics;

using Quanotra.Swissdec.Services;

using System.Collections;
using System.Collections.Generic;
using System.Composition;

namespace Quanotra.Swissdec.Services
{
	[Export (typeof (IErrorMonitorRepository))]
	public class ErrorMonitorRepository : IErrorMonitorRepository
	{

		public IErrorMonitor Get()
		{
			return this.repo.GetOrAdd (() => new ErrorMonitor ());
		}

		public void Release(IErrorMonitor monitor)
		{
			this.repo.Release (monitor);
		}

		public void Dispose()
		{
			TraceMT.WriteLine (">> ErrorMonitorRepository.Dispose()");
			this.repo.Dispose ();
			TraceMT.WriteLine ("<< ErrorMonitorRepository.Dispose()");
		}

		public IEnumerator<IErrorMonitor> GetEnumerator()
		{
			return this.repo.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}

		readonly SingleValueRepository<IErrorMonitor> repo = new SingleValueRepository<IErrorMonitor> ();
	}
}
