using Alririo;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Services
{
	public enum ResultIntegrationServiceKind
	{
		Auto,
		Manual,

		/// <summary>
		/// Nobody integrates the results: a case is completed at once, as with Auto.
		/// </summary>
		None,
	}

	/// <summary>
	/// BeginIntegrate yields manifests to integrate; NotifyIntegrated reports the end for the same
	/// store and receiver.
	/// </summary>
	public interface IResultIntegrationService : IDisposable
	{
		ResultIntegrationServiceKind			Kind { get; }

		IObservable<ICaseManifest>				BeginIntegrate(IStoreService storeService, CaseReceiverId caseReceiverId);

		void									NotifyIntegrated(IStoreService storeService, CaseReceiverId caseReceiverId);
	}
}
