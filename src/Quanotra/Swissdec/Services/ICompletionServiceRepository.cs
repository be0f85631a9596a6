/*
 * Enumerable repository returning a completion service per CompletionKind, with Release accepting
 * a service back.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
	public interface ICompletionServiceRepository : IEnumerable<ICompletionService>, IDisposable
	{
		ICompletionService					Get(CompletionKind completionKind);
		void								Release(ICompletionService service);
	}
}
