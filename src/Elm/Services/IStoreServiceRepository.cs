/*
 * Gets a store service for a store location and default case settings, optionally stowing on
 * disposal; Release returns it.
 */
using System;
using System.Collections.Generic;
using Elm.Storage;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;

namespace Elm.Services
{
	public interface IStoreServiceRepository : IEnumerable<IStoreService>, IDisposable
	{
		IStoreService Get(IStoreNodeLocation storeLocation, CaseSettings defaultCaseSettings, bool stowOnDisposal = false);

		void Release(IStoreService service);
	}
}
