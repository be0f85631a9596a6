/*
 * Enumerable source of error monitors; Get takes no key, and Release accepts a monitor back.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
	public interface IErrorMonitorRepository : IEnumerable<IErrorMonitor>, IDisposable
	{
		IErrorMonitor	Get();
		void			Release(IErrorMonitor monitor);
	}
}
