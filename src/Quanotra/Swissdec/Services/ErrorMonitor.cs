/*
 * Collects exceptions pushed into it as an observer. Each OnNext goes through an Rx subject, is
 * traced as type name and message, and lands in a concurrent queue. Other observers can subscribe
 * to the same subject to see errors as they arrive. ThrowOnError, Clear and Remove work on the
 * queued backlog by draining it, so an exception returned by Clear or thrown by ThrowOnError is
 * gone from the queue afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Alririo;
using Alririo.Diagnostics;
using Alririo.Reactive.Linq;

namespace Quanotra.Swissdec.Services
{
   
    public class ErrorMonitor : IErrorMonitor
    {
        public ErrorMonitor()
        {
            /* Track accumulated failures (for debugging). */

            this.disposable = this.errorSubject
                .Trace (
                    "ErrorMonitor",
                    x => string.Format ("{0}: {1}", x.GetType ().Name, x.Message))
                .Subscribe (e => this.exceptions.Enqueue (e));
        }
        
        public void ThrowOnError()
        {
            // Example: three queued errors leave as one AggregateException holding all three, and
            // a single error leaves as itself. In both cases the queue is empty afterwards.
            this.Fold ().Rethrow ();
        }


        public IEnumerable<Exception> Clear()
        {
            // Lazy iterator: items are dequeued only while the caller enumerates, so stopping
            // early leaves the rest queued.
            Exception e;
            while (this.exceptions.TryDequeue (out e))
            {
                yield return e;
            }
        }

        /// <summary>
        /// Removes a specified error object.
        /// </summary>
        /// <param name="e">Exception object reference, must be pulled from original buffer.</param>
        /// <returns>true if e was removed, false otherwise.</returns>
        public bool Remove(Exception e)
        {
            // ToArray drains the whole queue before anything is put back. Enumerating Clear lazily
            // here would dequeue the re-enqueued items again and never end. Matching is by
            // reference, so every copy of e is dropped. The others return in their old order,
            // behind anything queued in the meantime.
            var found = false;

            (
                from _e in this.Clear ().ToArray ()
                select _e
            )
            .ForEach (ex =>
            {
                if (ex == e)
                {
                    found = true;
                }
                else
                {
                    this.exceptions.Enqueue (ex);
                }
            });

            return found;
        }


        #region ISubject implementation

        public void OnCompleted() => this.errorSubject.OnCompleted ();
        public void OnError(Exception error) => this.errorSubject.OnError (error);
        public void OnNext(Exception value) => this.errorSubject.OnNext (value);
        public IDisposable Subscribe(IObserver<Exception> observer) => this.errorSubject.Subscribe (observer);

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            TraceMT.WriteLine (">> ErrorMonitor.Dispose()");
            this.disposable.Dispose ();
            this.errorSubject.Dispose ();
            TraceMT.WriteLine ("<< ErrorMonitor.Dispose()");
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Example: zero queued errors give null, one gives that exception itself, and three give
        /// an AggregateException with three inner exceptions.
        /// </summary>
        private Exception Fold()
        {
            var exceptions = this.Clear ().ToArray ();
            if (exceptions.Length == 0)
            {
                return null;
            }
            if (exceptions.Length == 1)
            {
                return exceptions[0];
            }
            return new AggregateException (exceptions);
        }

        #endregion

        #region Private properties

        private readonly IDisposable disposable;
        private readonly System.Reactive.Subjects.Subject<Exception> errorSubject = new System.Reactive.Subjects.Subject<Exception> ();
        private readonly System.Collections.Concurrent.ConcurrentQueue<Exception> exceptions = new System.Collections.Concurrent.ConcurrentQueue<Exception> ();

        #endregion
    }
}
