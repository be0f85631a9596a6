using System;

namespace Elm.Services
{
	/// <summary>
	/// Represents a completion session for one particular completion login.
	/// </summary>
	public interface ICompletionSession : IDisposable
	{
		string Url { get; }

		/// <remarks>
		/// <para>
		/// Sampled each time the local DST state is set to idle. Emits zero or one sessions.
		/// </para>
		/// <para>
		/// When the session emits, the consumer can assume that the local DST state is idle and
		/// can be set to running. The consumer must call NotifyCompleted when the session is
		/// completed so that the state can be set back to idle.
		/// </para>
		/// <para>
		/// Sample:
		///
		///		var activeSession = await this.Idle.Take (1).ToTask (ct);
		///
		///		var exchangeResult = await RunDstExchange (ct);
		///
		///		activeSession.NotifyCompleted ();
		///
		///		return exchangeResult ;
		/// </para>
		/// </remarks>
		IObservable<ICompletionSession> Idle { get; }

		/// <summary>Emits zero or one sessions (when a DST session becomes active)</summary>
		IObservable<ICompletionSession> Active { get; }

		/// <summary>Asynchronously runs the completion session.</summary>
		IObservable<ICompletionSession> RunAsync();

		/// <summary>Notifies that the session is completed.</summary>
		void NotifyCompleted();
	}
}
