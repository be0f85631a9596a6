/*
 * Contract for a service that tracks completion sessions keyed by login info, with a kind of
 * Manual, Auto or None. PendingSessions exposes sessions as an observable, and callers report
 * starts and completions through the Notify methods.
 */
using Alririo;
using System;
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Services
{
	public enum CompletionKind
	{
		Manual,
		Auto,

		/// <summary>
		/// No completion release: sessions wait as with Manual and open no browser.
		/// </summary>
		None,
	}

	public interface ICompletionService : IDisposable
	{
		CompletionKind					Kind { get; }
		IObservable<ICompletionSession>	PendingSessions { get; }

		ICompletionSession				AddSession(ICompletionLoginInfo completionLoginInfo, ITimeService timeService, Action<string> processUrl = null);
		ICompletionSession				RemoveSession(ICompletionLoginInfo completionLoginInfo);
		void							NotifySessionStarted(ICompletionLoginInfo completionLoginInfo);
		void							NotifySessionStarted(ICompletionSession session);
		void							NotifySessionCompleted(ICompletionLoginInfo completionLoginInfo);
	}
}
