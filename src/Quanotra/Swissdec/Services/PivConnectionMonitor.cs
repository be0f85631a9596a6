/*
 * Turns HTTP retry, circuit-break, SOAP error and SOAP response callbacks into a stream of
 * connection states, held in a behavior subject that starts in the checking state. Each callback
 * stamps its state with the monitor's dual clock. OnBreak and OnError call FakeRemote first, and
 * OnSoapResponse adjusts the remote clock. States are pushed through a synchronized observer that
 * delivers them on the task pool. Subscribers attach to the behavior subject directly, so they get
 * the current state first. Once the subject is disposed, all four public callbacks return without
 * doing anything.
 */
using Alririo.Net;
using Alririo.Net.Soap;
using Alririo.Reactive;
using System;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static Quanotra.Swissdec.Services.ConnectionState;

namespace Quanotra.Swissdec.Services
{
    public class PivConnectionMonitor : IDisposable, IObservable<IConnectionState>
    {
        /// <summary>
        /// A remote completion time more than two minutes ahead of or behind the local completion
        /// time gives a time mismatch state instead of an online state.
        /// </summary>
        private static readonly TimeSpan MaximumTimeGapBetweenLocalAndRemote = TimeSpan.FromMinutes (2.0);

        public PivConnectionMonitor()
        {
            var monitor = connectionStateSubject;

            // With reentrancy prevention on, callbacks that arrive at the same time from different
            // threads are serialized, and a call made during another call is queued rather than
            // nested.
            var observer = Observer.Synchronize (monitor, true);
            var observable = monitor.ObserveOn (TaskPoolScheduler.Default);
            
            // Combines the synchronized observer with the task-pool observable. OnNext below
            // pushes every state through this combined subject, never into the behavior subject
            // directly.
            connectionStateObserver = Subject.Create<IConnectionState> (observer, observable);
        }


        public void OnRetry(HttpResponseMessage response, Exception exception)
        {
            if (connectionStateSubject.IsDisposed)
            {
                return;
            }

            // Unlike OnBreak and OnError, FakeRemote is not called here, so the timestamp comes
            // from the remote clock as it currently is.
            var timestamp = DualTimeService.Remote.Now;

            // A retry without an exception is reported as offline and a retry with one as an
            // error. The status code is null when there was no response.
            var state = exception == null
                ? Offline(response?.StatusCode, timestamp)
                : Error(response?.StatusCode, timestamp, exception);

            OnNext(state);
        }

        public void OnBreak(HttpResponseMessage response, Exception exception)
        {
            if (connectionStateSubject.IsDisposed)
            {
                return;
            }

            // FakeRemote runs before CreateState reads Remote.Now, so the break is stamped with
            // the remote clock as that call leaves it.
            DualTimeService.FakeRemote();

            var state = CreateState();

            OnNext(state);
            
            IConnectionState CreateState()
            {
                var timestamp = DualTimeService.Remote.Now;
                
                // With no response there is no status code. The error keeps the last known
                // IsOnline, which is null while the state is still checking.
                if (response == null)
                {
                    return Error(null, timestamp, exception, isOnline: IsOnline);
                }

                // A response that exists but broke the circuit is reported as offline with its
                // status code, and the exception is kept on the state.
                return Offline(response.StatusCode, timestamp, exception);
            }
        }
        
        public void OnError(Exception e)
        {
            if (connectionStateSubject.IsDisposed)
            {
                return;
            }

            DualTimeService.FakeRemote();
            
            var timestamp = DualTimeService.Remote.Now;
            var exception = e;
            // The last known IsOnline wins. Only while it is still unknown does the exception type
            // decide: a SoapException counts as online and any other exception as offline.
            var state = Error(timestamp, exception, isOnline: IsOnline ?? (e is SoapException));
            
            OnNext(state);
        }

        /// <summary>
        /// Invoked after a soap request has been successfully sent.
        /// This most likely indicates that the piv service is online.
        /// The remote clock is adjusted to the remote completion time; when local and remote
        /// times differ too much, a time mismatch is reported instead of an online state.
        /// </summary>
        /// <param name="soapResponse"></param>
        /// <param name="remoteCompletionTime"></param>
        public void OnSoapResponse(SoapResponse soapResponse, DateTimeOffset? remoteCompletionTime)
        {
            // A response whose remote time could not be read changes nothing: no state is emitted
            // and the remote clock is not adjusted.
            if (remoteCompletionTime == null || connectionStateSubject.IsDisposed)
            {
                return;
            }

            var localCompletionTime   = DualTimeService.Local.Now;
            var timestamp             = soapResponse.SoapRequest.Timestamp;
            // Latency is measured from the request's own timestamp to local completion, so it
            // covers the whole round trip.
            var latency               = localCompletionTime - timestamp;
            // Positive when the remote clock is ahead. For example, local 10:00:00 and remote
            // 10:03:00 give +3 minutes, which is past the 2-minute limit, so a mismatch is
            // reported. Remote 09:59:00 gives -1 minute, whose Duration of 1 minute is within the
            // limit, so an online state is reported.
            var deviation             = remoteCompletionTime.Value - localCompletionTime;
            
            // The remote clock is adjusted before the deviation check, so it follows the server
            // even when a mismatch is then reported.
            DualTimeService.AdjustRemote (remoteCompletionTime.Value);
            
            if (deviation.Duration () > MaximumTimeGapBetweenLocalAndRemote)
            {
                var state = TimeMismatch (localCompletionTime, remoteCompletionTime.Value, latency);

                OnNext (state);
                
                return;
            }

            {
                var state = Online (localCompletionTime, remoteCompletionTime.Value, latency);
                
                OnNext (state);
            }
        }
        
        public void Dispose()
        {
            connectionStateSubject.Dispose();
        }

        public IDisposable Subscribe(IObserver<IConnectionState> observer)
        {
            // SubscribeOn moves the subscription itself onto the task pool. The behavior subject
            // then replays the current state to the new observer before any later ones.
            return connectionStateSubject
                .SubscribeOn (TaskPoolScheduler.Default)
                .Subscribe (observer);
        }


        public IDualTimeService DualTimeService { get; } = new DualTimeService ();
        
        
        /// <summary>
        /// Routes every state through the synchronized subject built in the constructor.
        /// </summary>
        void OnNext(IConnectionState connectionState)
        {
            try
            {
                // Dispose can run between a caller's IsDisposed check and this push; the catch
                // below absorbs that race.
                connectionStateObserver.OnNext (connectionState);
            }
            catch (ObjectDisposedException)
            {
                // Such an error is acceptable when the connection monitor has been disposed.
            }
        }
        
        
        public IConnectionState State => connectionStateSubject.Value;
        
        public bool? IsOnline => State.IsOnline;

        /// <summary>
        /// Starting in the checking state lets WaitConnected wait for the first state that reflects
        /// real traffic.
        /// </summary>
        private readonly BehaviorSubject<IConnectionState> connectionStateSubject
            = new BehaviorSubject<IConnectionState> (Checking());

        private readonly ISubject<IConnectionState> connectionStateObserver;
    }
}
