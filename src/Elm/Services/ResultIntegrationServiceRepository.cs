/*
 * Hands out one shared result integration service per kind. The first Get for a kind builds the
 * service with ResultIntegrationService.Create, and later calls receive the same instance.
 */
using Alririo.Collections;
using System;
using System.Collections.Generic;

namespace Elm.Services
{
	public class ResultIntegrationServiceRepository : IResultIntegrationServiceRepository
	{
		#region IResultIntegrationServiceRepository Members

		public IResultIntegrationService Get(ResultIntegrationServiceKind serviceKind)
		{
			return this.repo.GetOrAdd(serviceKind, kind => ResultIntegrationService.Create(kind));
		}

		public void Release(IResultIntegrationService service)
		{
			// The entry is found through the service's Kind, so the service must report the same
			// kind it was requested with.
			this.repo.Release(service.Kind);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			this.repo.Dispose();
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator<IResultIntegrationService> GetEnumerator()
		{
			return this.repo.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region Private Members

		private readonly Repository<ResultIntegrationServiceKind, IResultIntegrationService> repo = new Repository<ResultIntegrationServiceKind, IResultIntegrationService>();

		#endregion
	}


}
