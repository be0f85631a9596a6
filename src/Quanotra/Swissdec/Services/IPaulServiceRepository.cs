/*
 * Enumerable repository giving an IPaulService per PaulServiceId, with Release taking it back.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
	public interface IPaulServiceRepository : IEnumerable<IPaulService>, IDisposable
	{
		IPaulService					Get(PaulServiceId id);
		void							Release(IPaulService service);
	}
}
