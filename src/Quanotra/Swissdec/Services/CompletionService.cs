/*
 * Keeps completion sessions in a map keyed by completion URL and runs them by pushing them onto a
 * subject that one pipeline, subscribed in the constructor, turns into session runs. AddSession
 * creates or reuses the session for a URL. In Auto kind a new session is queued at once; in other
 * kinds it waits until NotifySessionStarted queues it. Auto runs queued sessions one after
 * another, while other kinds run them all at the same time. A failing session is dropped without
 * ending the pipeline. Dispose ends the pipeline and then disposes and forgets every stored
 * session.
 */
using Alririo.Collections.Generic;
using Alririo.Diagnostics;
using Alririo.Reactive.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using static Quanotra.CompletionLoginInfoExtensions;

namespace Quanotra.Swissdec.Services
{
    public class CompletionService
        : ICompletionService
    {
        /// <summary>
        /// The pipeline is listed before the session cleanup, so disposing the composite stops the
        /// subscription first and then disposes the sessions.
        /// </summary>
        public CompletionService(CompletionKind kind)
        {
            Kind = kind;

            disposable = new CompositeDisposable
            (
                RunSessions(),
                Disposable.Create(DisposeSessions)
            );
        }

        public CompletionKind Kind { get; }

        /// <summary>
        /// The subject is hot, so a subscriber sees only sessions that are queued after it
        /// subscribes.
        /// </summary>
        public IObservable<ICompletionSession> PendingSessions
        {
            get
            {
                return pendingSessions.AsObservable();
            }
        }

        /// <summary>
        /// Returns null when the login info is null, when it yields no URL, or when no session is
        /// stored under that URL.
        /// </summary>
        public ICompletionSession GetSession
        (
            ICompletionLoginInfo completionLoginInfo
        )
        {
            if (completionLoginInfo == null)
            {
                return null;
            }

            var url = completionLoginInfo.GetCompletionUrl();

            if (url == null)
            {
                return null;
            }

            ICompletionSession session;

            // The map is shared with AddSession, RemoveSession and DisposeSessions, so every
            // access goes through this same lock.
            lock (sessions)
            {
                session = null;
                sessions.TryGetValue(url, out session);
            }

            return session;
        }

        public ICompletionSession AddSession
        (
            ICompletionLoginInfo completionLoginInfo,
            Alririo.ITimeService timeService,
            Action<string> browser = null
        )
        {
            if (completionLoginInfo == null)
            {
                return null;
            }

            var url = completionLoginInfo.GetCompletionUrl();

            if (url == null)
            {
                return null;
            }

            var expiryDate = completionLoginInfo.Completion.ExpiryDate;

            // Without a time service the duration is null, which gives the session no timeout. For
            // example, an expiry at 10:30 and a Now of 10:00 give 30 minutes.
            var maxDuration =
                timeService == null
                    ? default(TimeSpan?)
                    : expiryDate - timeService.Now;

            // A lifted comparison with null is false, so a null duration passes here. An expiry at
            // or before Now returns null and stores nothing.
            if (maxDuration <= TimeSpan.Zero)
            {
                return null;
            }

            ICompletionSession session;

            lock (sessions)
            {
                // When a session already exists under the URL it is returned, so the duration and
                // browser of a later call are not used. Only a newly created session sets added.
                session = sessions
                    .GetOrAdd
                    (
                        url,
                        url => CreateSession(url, maxDuration, browser),
                        out bool added
                    );

                if (added)
                {
                    TraceMT.WriteLine($"#### CompletionService.CreateSession => {session}");

                    // Only Auto sessions are queued here; Manual sessions are queued by
                    // NotifySessionStarted.
                    if (Kind == CompletionKind.Auto)
                    {
                        pendingSessions.OnNext(session);
                    }
                }
            }

            return session;
        }

        /// <summary>
        /// The session is removed but not disposed, so the caller owns the returned session.
        /// NotifySessionCompleted disposes it.
        /// </summary>
        public ICompletionSession RemoveSession
        (
            ICompletionLoginInfo completionLoginInfo
        )
        {
            if (completionLoginInfo == null)
            {
                return null;
            }

            var url = completionLoginInfo.GetCompletionUrl();

            if (url == null)
            {
                return null;
            }

            ICompletionSession session;

            lock (sessions)
            {
                session = null;
                if (sessions.TryGetValue(url, out session))
                {
                    sessions.Remove(url);
                    TraceMT.WriteLine($"#### CompletionService.RemoveSession => {session}");
                }
            }

            return session;
        }

        /// <summary>
        /// Does nothing when no session is stored for the login info, because GetSession then
        /// returns null.
        /// </summary>
        public void NotifySessionStarted(ICompletionLoginInfo completionLoginInfo)
        {
            NotifySessionStarted(GetSession(completionLoginInfo));
        }

        /// <summary>
        /// Calling this for an Auto session, which AddSession has already queued, queues it a
        /// second time, so RunAsync and its browser call run again.
        /// </summary>
        public void NotifySessionStarted(ICompletionSession session)
        {
            if (session != null)
            {
                pendingSessions.OnNext(session);
            }
        }

        /// <summary>
        /// Disposing the session completes its subjects, which ends its Active stream and so its
        /// run in the pipeline.
        /// </summary>
        public void NotifySessionCompleted(ICompletionLoginInfo completionLoginInfo)
        {
            var session = RemoveSession(completionLoginInfo);

            if (session != null)
            {
                session.Dispose();
            }
        }

        public void Dispose()
        {
            TraceMT.WriteLine($">> CompletionService[{Kind}].Dispose()");

            disposable.Dispose();

            TraceMT.WriteLine($"<< CompletionService[{Kind}].Dispose()");
        }

        public override string ToString()
        {
            return $"{base.ToString()}.{Kind}";
        }

        /// <summary>
        /// In Auto kind, Defer postpones RunAsync, which opens the browser, until Concat
        /// subscribes. That happens only after the previous session's stream has completed, so
        /// sessions run one at a time in arrival order. Catch turns an error, such as a timeout,
        /// into an empty stream, so the next session still runs.
        /// </summary>
        private IDisposable RunSessions()
        {
            if (Kind == CompletionKind.Auto)
            {
                return pendingSessions
                    .Trace("CompletionService.pendingSession")
                    .Select
                    (
                        session => Observable.Defer(() => session.RunAsync())
                            .Catch(Observable.Empty<ICompletionSession>())
                    )
                    .Concat()
                    .Trace("CompletionService.runningSession")
                    .Subscribe();
            }

            // Here RunAsync is called as soon as a session is queued, and Merge keeps every
            // running session subscribed at once.
            return pendingSessions
                .Trace("CompletionService.pendingSession")
                .Select
                (
                    session => session.RunAsync()
                        .Catch(Observable.Empty<ICompletionSession>())
                )
                .Trace("CompletionService.runningSession")
                .Merge()
                .Subscribe();
        }

        /// <summary>
        /// An Auto session without a browser gets the CompletionSession default, which starts the
        /// URL as a process.
        /// </summary>
        private CompletionSession CreateSession
        (
            string url,
            TimeSpan? maxDuration,
            Action<string> browser
        )
        {
            // Manual (and None) sessions open no browser unless one is supplied.
            if (browser == null && Kind != CompletionKind.Auto)
            {
                browser = Alririo.Actions.Nop;
            }

            return new CompletionSession(url, maxDuration, browser);
        }

        /// <summary>
        /// Clearing the map after disposal means later lookups return null instead of a disposed
        /// session.
        /// </summary>
        private void DisposeSessions()
        {
            lock (sessions)
            {
                sessions.Values.ForEach(session => session.Dispose());
                sessions.Clear();
            }
        }

        private readonly CompositeDisposable disposable;

        /// <summary>
        /// Keys are compared ignoring case, so URLs that differ only in letter case share one
        /// session.
        /// </summary>
        private readonly Dictionary
        <
            string,
            ICompletionSession
        >
        sessions = new Dictionary
        <
            string,
            ICompletionSession
        >(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Queued sessions are consumed by the subscription made in RunSessions.
        /// </summary>
        private readonly Subject<ICompletionSession> pendingSessions = new Subject<ICompletionSession>();
    }
}
