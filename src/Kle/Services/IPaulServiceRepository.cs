/*
 * Looks up Paul services by id and takes them back through Release.
 */
using System;
using System.Collections.Generic;

namespace Kle.Services
{
	public interface IPaulServiceRepository : IEnumerable<IPaulService>, IDisposable
	{
		IPaulService Get(PaulServiceId id);

		void Release(IPaulService service);
	}
}
