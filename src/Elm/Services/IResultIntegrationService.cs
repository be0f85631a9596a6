using System;
using System.Collections.Generic;
using Elm.Storage;

namespace Elm.Services
{

	/// <summary>
	/// Service for the automatic integration of results.
	/// </summary>
	public interface IResultIntegrationService : IDisposable
	{
		ResultIntegrationServiceKind Kind { get; }

		/// <summary>Integrates the result of some query (as described by the supplied case receiver id) into the store.</summary>
		IObservable<ICaseManifest> BeginIntegrate(IStoreService storeService, CaseReceiverId caseReceiverId);

		/// <summary>Notifies the service that the results have been integrated.</summary>
		/// <remarks>
		/// May be used by the service to remove its registration.
		/// </remarks>
		/// <param name="caseReceiverId">The id of the case receiver.</param>
		void NotifyIntegrated(IStoreService storeService, CaseReceiverId caseReceiverId);
	}


	/// <summary>
	/// Services are looked up by kind and handed back with Release.
	/// </summary>
	public interface IResultIntegrationServiceRepository : IEnumerable<IResultIntegrationService>, IDisposable
	{
		IResultIntegrationService Get(ResultIntegrationServiceKind serviceKind);

		void Release(IResultIntegrationService service);
	}
}
