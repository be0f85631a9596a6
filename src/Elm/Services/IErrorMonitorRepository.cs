/*
 * Hands out error monitors through Get and takes them back through Release.
 */
using System;
using System.Collections.Generic;

namespace Elm.Services
{
	public interface IErrorMonitorRepository : IEnumerable<IErrorMonitor>, IDisposable
	{
		IErrorMonitor Get();

		void Release(IErrorMonitor monitor);
	}
}
