/*
 * Bundles the error monitor and store service repositories; also enumerable as objects and
 * disposable.
 */
using System;
using System.Collections.Generic;

namespace Elm.Services
{
	public interface IStoreServicesRepositories : IEnumerable<object>, IDisposable
	{
		IErrorMonitorRepository ErrorMonitorRepository { get; }

		IStoreServiceRepository StoreServiceRepository { get; }
	}
}
