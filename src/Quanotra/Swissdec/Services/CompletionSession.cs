/*
 * Models one completion run for a URL with two subjects. Idle completes once the run starts.
 * Active emits the session when it starts and completes on NotifyCompleted or Dispose. RunAsync
 * moves the session from idle to active, hands the URL to the browser action and returns a stream
 * that ends when Active ends. When MaxDuration is set, both exposed streams fail with a timeout if
 * nothing arrives within that span.
 */
using Alririo.Diagnostics;
using Alririo.Reactive.Linq;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static System.FormattableString;

using static Alririo.TimeSpanEx;

namespace Quanotra.Swissdec.Services
{
    public class CompletionSession
        : ICompletionSession
    {
        public CompletionSession
        (
            string url,
            TimeSpan? maxDuration,
            Action<string> browser = null
        )
        {
            this.Url         = url;
            this.MaxDuration = maxDuration;
            // A null browser falls back to passing the URL to Process.Start.
            this.browser     = browser ?? DefaultBrowser;
        }

        public string Url { get; }

        public TimeSpan? MaxDuration { get; }

        /// <summary>
        /// Every read builds a new chain, so each subscriber gets its own timeout timer. Idle
        /// carries only completion, so it fails unless RunAsync or Dispose completes it in time.
        /// </summary>
        public IObservable<ICompletionSession> Idle
        {
            get
            {
                return
                (
                    (
                        MaxDuration == null
                            ? idle.AsObservable()
                            : idle.Timeout(DebugAware(MaxDuration.Value))
                    ).Trace(InstanceName + ".Idle")
                );
            }
        }

        public IObservable<ICompletionSession> Active
        {
            get
            {
                return
                (
                    (
                        MaxDuration == null
                            ? active.AsObservable()
                            : active.Timeout(DebugAware(MaxDuration.Value))
                    ).Trace(InstanceName + ".Active")
                );
            }
        }

        /// <summary>
        /// Completing idle first releases anything waiting on Idle. The OnNext reaches only
        /// subscribers that are already attached, which is why the returned stream adds this
        /// session with StartWith.
        /// </summary>
        public IObservable<ICompletionSession> RunAsync()
        {
            using (TraceMT.Method(InstanceName, nameof(RunAsync)))
            {
                idle.OnCompleted();
                active.OnNext(this);
                browser(Url);
                // The caller gets this session, then waits on Active, which ends with
                // NotifyCompleted, disposal or the timeout.
                return Active.StartWith(this);
            }
        }

        public void NotifyCompleted()
        {
            active.OnCompleted();
        }

        public override string ToString()
        {
            return Url;
        }

        /// <summary>
        /// Both subjects are completed before they are disposed, so current subscribers see
        /// completion rather than waiting forever. After this, RunAsync throws
        /// ObjectDisposedException from the subjects.
        /// </summary>
        public void Dispose()
        {
            using (TraceMT.Method(InstanceName, nameof(Dispose)))
            {
                idle.OnCompleted();
                active.OnCompleted();
                idle.Dispose();
                active.Dispose();
            }
        }

        private string InstanceName => $"{nameof(CompletionSession)}[{this}]";

        private readonly Subject<ICompletionSession> idle = new Subject<ICompletionSession>();
        private readonly Subject<ICompletionSession> active = new Subject<ICompletionSession>();

        private readonly Action<string> browser;

        private Action<string> DefaultBrowser => url => System.Diagnostics.Process.Start(url);
    }
}
