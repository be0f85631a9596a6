/*
 * Enumerable repository returning a store service for a store location and default case settings.
 * Get also takes an optional TaskPoolCompletionMonitorKind, null by default, and a stowOnDisposal
 * flag, false by default; Release takes the service back.
 */
using Alririo.Reactive;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
	public interface IStoreServiceRepository : IEnumerable<IStoreService>, IDisposable
	{
		IStoreService			Get(IStoreNodeLocation storeLocation, CaseSettings defaultCaseSettings, TaskPoolCompletionMonitorKind? kind = null, bool stowOnDisposal = false);
		void					Release(IStoreService service);
	}
}
