/*
 * Keeps one IResultIntegrationService per ResultIntegrationServiceKind in a keyed Repository.
 * Release goes by the service's Kind, Dispose disposes every stored service, and enumeration lists
 * them.
 */
using Alririo.Collections;
using Alririo.Diagnostics;

using Quanotra.Swissdec.Services;

using Polly;

using System.Collections;
using System.Collections.Generic;
using System.Composition;
using System.Net.Http;

namespace Quanotra.Swissdec.Services
{
	[Export (typeof (IResultIntegrationServiceRepository))]
	public class ResultIntegrationServiceRepository : IResultIntegrationServiceRepository
	{
		public IResultIntegrationService Get(ResultIntegrationServiceKind serviceKind)
		{
			// New services come from the static ResultIntegrationService.Create factory rather
			// than a constructor. This happens only on the first Get for a kind, because GetOrAdd
			// runs the factory only when that kind has no stored service yet.
			return this.repo.GetOrAdd (serviceKind, kind => ResultIntegrationService.Create (kind));
		}

		public void Release(IResultIntegrationService service)
		{
			this.repo.Release (service.Kind);
		}

		public void Dispose()
		{
			TraceMT.WriteLine (">> ResultIntegrationServiceRepository.Dispose()");
			this.repo.Values.Dispose ();
			TraceMT.WriteLine ("<< ResultIntegrationServiceRepository.Dispose()");
		}

		public IEnumerator<IResultIntegrationService> GetEnumerator()
		{
			return this.repo.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}

		readonly Repository<ResultIntegrationServiceKind, IResultIntegrationService> repo = new Repository<ResultIntegrationServiceKind, IResultIntegrationService> ();
	}
}
