/*
 * Observable, enumerable repository of task-pool completion monitors; Get takes an optional kind,
 * null by default, and Release accepts a monitor back.
 */
using Alririo.Reactive;
using System;
using System.Collections.Generic;
using System.Reactive;

namespace Quanotra.Swissdec.Services
{
	public interface ITaskPoolCompletionMonitorRepository : IObservable<Unit>, IEnumerable<ITaskPoolCompletionMonitor>, IDisposable
	{
		ITaskPoolCompletionMonitor				Get(TaskPoolCompletionMonitorKind? kind = null);
		void									Release(ITaskPoolCompletionMonitor monitor);
	}
}
