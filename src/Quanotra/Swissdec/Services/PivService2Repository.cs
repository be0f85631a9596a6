/*
 * Caches IPivService2 instances by configuration id, creating them through PivService2Factory and
 * releasing them by the same id.
 */
using System.Collections;
using System.Collections.Generic;
using Alririo.Collections;

namespace Quanotra.Swissdec.Services
{
	public class PivService2Repository : IPivService2Repository
	{
		public IPivService2 Get(ConfigurationId configurationId, ConsumerInfo consumerInfo = null)
		{
			// consumerInfo only matters when the entry is created; a later call for the same id
			// returns the existing service whatever consumerInfo it passes.
			var result = this.repo.GetOrAdd(configurationId, id => PivService2Factory.CreateService(id, consumerInfo));
			return result;
		}

		public void Release(IPivService2 service)
		{
			// service must not be null, since its ConfigurationId is read directly.
			this.repo.Release(service.ConfigurationId);
		}

		public void Dispose()
		{
			this.repo.Dispose();
		}

		public IEnumerator<IPivService2> GetEnumerator()
		{
			return this.repo.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		readonly Repository<ConfigurationId, IPivService2> repo = new Repository<ConfigurationId, IPivService2>();
	}

}
