/*
 * Groups a store service with its error monitor; also enumerable as objects.
 */
using System;
using System.Collections.Generic;

namespace Elm.Services
{
	public interface IStoreServices : IEnumerable<object>, IDisposable
	{
		IStoreService StoreService { get; }

		IErrorMonitor ErrorMonitor { get; }
	}
}
