/*
 * Hands out completion services by kind and takes them back through Release.
 */
using System;
using System.Collections.Generic;

namespace Elm.Services
{
	public interface ICompletionServiceRepository : IEnumerable<ICompletionService>, IDisposable
	{
		ICompletionService Get(CompletionKind completionKind);

		void Release(ICompletionService service);
	}
}
