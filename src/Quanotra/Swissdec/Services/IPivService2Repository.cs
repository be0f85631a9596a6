/*
 * Gets a Piv service for a configuration id, with optional consumer info, and releases it.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
	public interface IPivService2Repository : IEnumerable<IPivService2>, IDisposable
	{
		IPivService2 Get(ConfigurationId configurationId, ConsumerInfo consumerInfo = null);

		void Release(IPivService2 service);
	}
}
