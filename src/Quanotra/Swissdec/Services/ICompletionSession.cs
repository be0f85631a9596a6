/*
 * A completion session exposing its URL, idle and active signals, an asynchronous run and a
 * completion notification.
 */
using Alririo;
using System;

namespace Quanotra.Swissdec.Services
{
	public interface ICompletionSession : IDisposable
	{
		String							Url { get; }
		IObservable<ICompletionSession>	Idle { get; }
		IObservable<ICompletionSession> Active { get; }

		IObservable<ICompletionSession>	RunAsync();
		void							NotifyCompleted();
	}
}
