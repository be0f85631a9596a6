/*
 * Enumerable repository returning an IEivService per ConfigurationId and accepting it back through
 * Release.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
	public interface IEivServiceRepository : IEnumerable<IEivService>, IDisposable
	{
		IEivService							Get(ConfigurationId configurationId);
		void								Release(IEivService service);
	}
}
