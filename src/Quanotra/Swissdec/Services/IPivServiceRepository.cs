/*
 * Obsolete repository of Piv services by configuration id, with Release and an observable view of
 * the services.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
	[Obsolete ("Use IPivService2Repository instead")]
	public interface IPivServiceRepository : IEnumerable<IPivService>, IDisposable
	{
		IPivService Get(ConfigurationId configurationId);

		void Release(IPivService service);

		IObservable<IPivService> AsObservable();
	}
}
