/*
 * Keeps one completion session per completion URL, looked up case-insensitively, and runs the
 * sessions that are pushed through a subject. Sessions are created from login info, and only while
 * their expiry lies in the future. In Auto kind a newly added session is pushed at once, and
 * sessions run one after another. In Manual kind a session is pushed only through
 * NotifySessionStarted, and pushed sessions run side by side. The constructor subscribes the
 * runner and ties it to a step that disposes and clears all stored sessions, so the single Dispose
 * call ends both.
 */
using Alririo;
using Alririo.Collections.Generic;
using Alririo.Diagnostics;
using Alririo.Net;
using Alririo.Reactive.Linq;
using Elm.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static Alririo.Actions;

namespace Elm.Services
{
	/// <summary>
	/// The <see cref="CompletionService"/> tracks all ongoing <see cref="CompletionSession"/>s.
	/// </summary>
	public class CompletionService : ICompletionService
	{
		#region Constructors

		public CompletionService(CompletionKind kind)
		{
			this.Kind = kind;

			this.disposable = new CompositeDisposable
				(
					this.RunSessions(),
					Disposable.Create(this.DisposeSessions)
				);
		}

		#endregion

		#region ICompletionService Members

		/// <inherits/>
		public CompletionKind Kind
		{
			get;
		}

		/// <inherits/>
		public IObservable<ICompletionSession> PendingSessions => this.pendingSessions.AsObservable();

		/// <inherits/>
		public ICompletionSession GetSession(ICompletionLoginInfo completionLoginInfo)
		{
			// Null login info or a null URL fails the pattern, so the method returns null rather
			// than throwing.
			if (completionLoginInfo?.GetCompletionUrl() is String url)
			{
				lock (this.sessions)
				{
					ICompletionSession session = null;
					this.sessions.TryGetValue(url, out session);

					return session;
				}
			}

			return null;
		}

		/// <inherits/>
		public ICompletionSession AddSession(ICompletionLoginInfo completionLoginInfo, ITimeService timeService, Action<String> browser = null)
		{
			if (completionLoginInfo?.GetCompletionUrl() is String url)
			{
				var expiryDate = completionLoginInfo.Completion.ExpiryDate;
				// The result is null when the time service is null, and such a session gets no
				// time limit. For example, an expiry of 10:30 at a current time of 10:00 gives 30
				// minutes.
				var maxDuration = (expiryDate - timeService?.Now);

				// An expiry at or before now, such as a negative span of -5 minutes, adds nothing
				// and returns null.
				if (!maxDuration.HasValue || (maxDuration.Value > TimeSpan.Zero))
				{
					lock (this.sessions)
					{
						// An existing session for the URL is returned unchanged, so the duration
						// and browser passed in this call are ignored for it.
						var session = this.sessions.GetOrAdd(url, _ => CreateSession(url, maxDuration, browser), out var added);

						if (added)
						{
							TraceMT.WriteLine($"#### CompletionService.CreateSession => {session}");

                            // In Manual kind the session waits until a caller invokes
                            // NotifySessionStarted.
                            if (this.Kind == CompletionKind.Auto)
                            {
								this.pendingSessions.OnNext(session);
							}
                        }

						return session;
					}
				}
			}

			return null;
		}

		/// <inherits/>
		public ICompletionSession RemoveSession(ICompletionLoginInfo completionLoginInfo)
		{
			if (completionLoginInfo?.GetCompletionUrl() is String url)
			{
				lock (this.sessions)
				{
					ICompletionSession session = null;
					if (this.sessions.TryGetValue(url, out session))
					{
						// The removed session is not disposed here; NotifySessionCompleted
						// disposes it.
						this.sessions.Remove(url);
						TraceMT.WriteLine($"#### CompletionService.RemoveSession => {session}");
					}

					return session;
				}
			}

			return null;
		}

		/// <inherits/>
		public void NotifySessionStarted(ICompletionSession session)
		{
			// GetSession returns null for an unknown URL, and that null is ignored here.
			if (session != null)
			{
				this.pendingSessions.OnNext(session);
			}
		}

		/// <inherits/>
		public void NotifySessionStarted(ICompletionLoginInfo completionLoginInfo)
		{
			this.NotifySessionStarted(this.GetSession(completionLoginInfo));
		}

		/// <inherits/>
		public void NotifySessionCompleted(ICompletionLoginInfo completionLoginInfo)
		{
			// Removes the session under the lock, then disposes it, which completes its idle and
			// active streams.
			this.RemoveSession(completionLoginInfo)?.Dispose();
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			this.disposable.Dispose();
		}

		#endregion

		#region Object Members

		public override String ToString()
		{
			return $"{GetType().Name}.{this.Kind}";
		}

		#endregion

		#region Private Members

		private IDisposable RunSessions()
		{
			// Defer postpones each RunAsync call until Concat subscribes to it, which happens only
			// after the previous session's stream has completed.
			if (this.Kind == CompletionKind.Auto)
			{
				// Serialize the sessions because, unfortunately, it is not unusual that they
				// receive an answer from Elm before the sessions have been completed. This
				// sequential operation is not really serious as there are not supposed to
				// be more than a few completion sessions queued.

				return this.pendingSessions.Trace($"{nameof(CompletionService)}.pendingSession").Select(session => Observable.Defer(() => session.RunAsync())).Concat().Trace($"{nameof(CompletionService)}.runningSession").Subscribe();
			}
			else
			{
				// Here RunAsync is called as soon as a session is pushed, and Merge lets any
				// number of sessions run at once.
				return
					this.pendingSessions
						.Trace($"{nameof(CompletionService)}.pendingSession")
						.Select(session => session.RunAsync())
						.Trace($"{nameof(CompletionService)}.runningSession")
						.Merge()
						.Subscribe();
			}
		}

		private CompletionSession CreateSession(String url, TimeSpan? maxDuration, Action<String> browser)
		{
			// Nop<String> is non-null, so CompletionSession does not fall back to its default
			// browser, which starts a process for the URL.
			if (browser == null && this.Kind == CompletionKind.Auto)
            {
				browser = Nop<String>;
			}

			return new CompletionSession(url, maxDuration, browser);
		}

		private void DisposeSessions()
		{
			lock (this.sessions)
			{
				// Runs under the same lock as the lookups, so no session can be added between
				// disposal and Clear.
				this.sessions.Values.ForEach(session => session.Dispose());
				this.sessions.Clear();
			}
		}
		#endregion

		private readonly CompositeDisposable disposable;
		private readonly Dictionary<String, ICompletionSession> sessions = new Dictionary<String, ICompletionSession>(StringComparer.OrdinalIgnoreCase);
		private readonly Subject<ICompletionSession> pendingSessions = new Subject<ICompletionSession>();
	}
}
