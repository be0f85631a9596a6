/*
 * Enumerable repository returning an IResultIntegrationService for each
 * ResultIntegrationServiceKind, with Release accepting a service back.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
	public interface IResultIntegrationServiceRepository : IEnumerable<IResultIntegrationService>, IDisposable
	{
		IResultIntegrationService				Get(ResultIntegrationServiceKind serviceKind);
		void									Release(IResultIntegrationService service);
	}
}
