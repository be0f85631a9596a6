using System;
using Alririo;
using Elm.Data;

namespace Elm.Services
{
	public enum CompletionKind
	{
		Manual,
		Auto
	}

	/// <summary>
	/// Queues completion attempts and tracks which of them have started and which have completed.
	/// </summary>
	public interface ICompletionService : IDisposable
	{
		CompletionKind Kind { get; }

		/// <remarks>
		/// The pending sessions are the ones for which we haven't yet called NotifySessionStarted. For
		/// a consumer, this corresponds to the queue of completion attempts that are waiting to be treated.
		/// </remarks>
		IObservable<ICompletionSession> PendingSessions { get; }

		/// <summary>
		/// processUrl is optional and may be null.
		/// </summary>
		ICompletionSession AddSession(ICompletionLoginInfo completionLoginInfo, ITimeService timeService, Action<string> processUrl = null);

		ICompletionSession RemoveSession(ICompletionLoginInfo completionLoginInfo);

		/// <summary>Notifies the completion service that a particular session is starting.</summary>
		void NotifySessionStarted(ICompletionLoginInfo completionLoginInfo);

		/// <summary>Notifies the completion service that a particular session is starting.</summary>
		void NotifySessionStarted(ICompletionSession session);

		/// <summary>Notifies the completion service that a session is completed.</summary>
		void NotifySessionCompleted(ICompletionLoginInfo completionLoginInfo);
	}
}
