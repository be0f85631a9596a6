/*
 * Builds a SOAP-over-HTTP client for one configuration id. The address is looked up from the id,
 * the settings' middleware sits in the pipeline, and a retry and circuit-break policy reports into
 * the middleware's connection monitor. Construction starts a traced subscription to the connection
 * states and an initial ping, and keeps both in a composite disposable together with the
 * middleware. Ping and CheckInterop return observables that combine a SOAP request with the
 * monitor's states. The extension class adds overloads that choose which clock stamps a request,
 * repeat pings on a trigger, and wait for the first settled state.
 */
using Alririo;
using Alririo.Diagnostics;
using Alririo.Net;
using Alririo.Net.Http;
using Alririo.Net.Soap;
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using static Alririo.Net.ConnectionStateExtensions;

namespace Quanotra.Swissdec.Services
{
    public class PivService2 : IPivService2, IDisposable
    {
        /// <summary>
        /// Holds the state-trace subscription, the startup ping subscription and the middleware, so
        /// disposing the service also disposes the middleware and its monitor.
        /// </summary>
        private readonly CompositeDisposable disposable;
        
        public PivService2(PivService2Settings settings)
        {
            // Must be assigned first: Middleware and ConnectionMonitor read through Settings, and
            // the SOAP service below needs both.
            Settings = settings;
            
            var serviceUrl = PivServiceAddressRepository.GetUrl (settings.ConfigurationId);
            var serviceAddress = new Uri (serviceUrl);
            var httpService = HttpServiceRepository.Instance.Get (serviceAddress);

            this.SoapService = new SoapHttpService (httpService, Middleware, CreatePolicy (ConnectionMonitor));
            {
                var s1 = ConnectionStates.Trace (string.Format ("{0}.ConnectionState", this));
                // Resolves to the instance Ping with the local clock. Subscribing to it in the
                // composite below sends one ping as soon as the service is built.
                var s2 = this.Ping (LocalTimeService);
                var s3 = Middleware;
                
                disposable = new CompositeDisposable (new [] { s1.Subscribe (), s2.Subscribe (), s3 });
            }
        }

        
        public PivService2Settings Settings { get; }
        public SoapHttpService SoapService { get; }

        
        public ConfigurationId ConfigurationId => Settings.ConfigurationId;
        
        public ITimeService LocalTimeService => ConnectionMonitor.DualTimeService.Local;
        
        public ITimeService RemoteTimeService => ConnectionMonitor.DualTimeService.Remote;
        
        public IObservable<ITimeService> RemoteTimeServices => ConnectionMonitor.DualTimeService.Remotes;
        
        public IObservable<IConnectionState> ConnectionStates => ConnectionMonitor;


        public IObservable<IConnectionState> Ping(ITimeService timeService, bool trace = false)
        {
            // A trace scope is opened only when tracing is asked for; otherwise an empty
            // disposable keeps the using block valid.
            using (trace ? TraceMT.Method ("PivService2", "Ping") : Disposable.Empty)
            {
                var request  = TypeFactory.CreatePingRequest ();
                var response = SoapService.Send (request, timeService, trace);
                // The returned states start from the first non-checking connection state. Their
                // lifetime is tied to the SOAP response through BindLifetimesWaitLast.
                var state    = this.WaitConnected ()
                    .BindLifetimesWaitLast (response, waitUntilLive: false)
                    .TraceX ($"{this}", "ConnectionState", trace);
                
                return state;
            }
        }
        
        public IObservable<ICheckInteropState> CheckInterop(ITimeService timeService, decimal? secondOperand, bool trace = false)
        {
            var request = TypeFactory.CreateCheckInteropRequest (secondOperand);

            // Any offline state, or any state carrying an exception, becomes an error result.
            // ConnectionStates replays the monitor's current state on subscription, so a monitor
            // that is already offline can end the check with an error before any SOAP reply
            // arrives.
            var offlineS = ConnectionStates
                .Where (state => state.IsOffline () || state.Exception != null)
                .Select (connectionState => CheckInteropState.Error (TypeFactory.ToCheckInteropRequest (request), connectionState, connectionState.Exception));

            var soapS = SoapService.Send (request, timeService, trace)
                .Select (soapResponse =>
                {
                    var interopRequest = TypeFactory.ToCheckInteropRequest (request);

                    // A failed EnsureSuccess or a failed conversion becomes an error result paired
                    // with the monitor's state at that moment, so the sequence yields a result
                    // instead of faulting.
                    try
                    {
                        soapResponse.EnsureSuccess ();
                        
                        var interopResponse = TypeFactory.ToCheckInteropResponse (soapResponse.Response);
                        var interopBundle = new CheckInteropBundle (interopRequest, interopResponse);
                        
                        return interopBundle.ToCheckInteropState ();
                    }
                    catch (Exception e)
                    {
                        return CheckInteropState.Error (interopRequest, ConnectionMonitor.State, e);
                    }
                });

            // Take(1) lets the first of the SOAP result or an offline or error state decide the
            // outcome, then drops both sources.
            var state = soapS
                .Merge (offlineS)
                .Take (1)
                .TraceX ($"{this}", "CheckInteropState", trace);
            
            return state;
        }
        
        
        public void Dispose()
        {
            disposable.Dispose();
        }

        public override string ToString()
        {
            return string.Format ("Piv.{0}", ConfigurationId);
        }


        ISwissdecTypeFactory TypeFactory => Settings.TypeFactory;
        PivMiddleware Middleware => Settings.Middleware;
        /// <summary>
        /// The monitor belongs to the middleware, so it is shared with anything else holding the
        /// same settings.
        /// </summary>
        PivConnectionMonitor ConnectionMonitor => Middleware.ConnectionMonitor;
        
        /// <summary>
        /// Static so the policy gets the monitor as an argument. The local functions adapt the
        /// policy's three-argument callbacks to the monitor and drop the TimeSpan argument.
        /// </summary>
        private static SoapHttpServicePolicy CreatePolicy(PivConnectionMonitor connectionMonitor)
        {
            void OnRetry(System.Net.Http.HttpResponseMessage response, Exception exception, TimeSpan _)
            {
                connectionMonitor.OnRetry (response, exception);
            }

            void OnBreak(System.Net.Http.HttpResponseMessage response, Exception exception, TimeSpan _)
            {
                connectionMonitor.OnBreak (response, exception);
            }

            return new SoapHttpServicePolicy (OnRetry, OnBreak, true);
        }
    }
    
    public static class PivService2Extensions
    {
        /// <summary>
        /// Completes with the first settled state. Because the monitor replays its current state,
        /// this is immediate once the monitor has left the checking state.
        /// </summary>
        public static IObservable<IConnectionState> WaitConnected(this IPivService2 self)
        {
            return self.ConnectionStates.Where (state => !state.IsChecking ()).FirstAsync ();
        }
        
        public static IObservable<IConnectionState> Ping(this IPivService2 self, bool trace = false)
        {
            return self.Ping (self.LocalTimeService, trace);
        }
        
        public static IObservable<IConnectionState> Ping(this IPivService2 self, IObservable<Unit> pingTrigger, bool trace = false)
        {
            return self.Ping (pingTrigger, self.LocalTimeService, trace);
        }
        
        public static IObservable<IConnectionState> Ping(this IPivService2 self, IObservable<Unit> pingTrigger, TimeSpan delay, bool trace = false)
        {
            // GetCheckInteropTimeService negates the delay the same way, so a given delay shifts
            // the local clock identically for pings and interop checks.
            return self.Ping (pingTrigger, self.LocalTimeService.Delayed (-delay), trace);
        }
        
        public static IObservable<IConnectionState> Ping(this IPivService2 self, IObservable<Unit> pingTrigger, ITimeService timeService, bool trace = false)
        {
            // Each trigger starts a new ping. Merge lets pings overlap, so a slow ping does not
            // hold back the next one.
            var pingS = pingTrigger
                .Select (_ => self.Ping (timeService, trace))
                .Merge ();
                
            // Triggered pings start only after the first settled state. The condition given to
            // CompleteWhenAny matches offline or errored states, the same condition CheckInterop
            // treats as a failure.
            var state = self.WaitConnected ()
                .SelectMany (_ => pingS)
                .CompleteWhenAny (state => state.IsOffline () || state.Exception != null);

            return state;
        }

        public static IObservable<ICheckInteropState> CheckInterop(this IPivService2 self, bool trace = false)
        {
            // This overload sends 0 as the second operand, whereas the delay-only overload further
            // down sends null.
            return self.CheckInterop (0m, trace);
        }

        public static IObservable<ICheckInteropState> CheckInterop(this IPivService2 self, decimal? secondOperand, bool trace = false)
        {
            return self.CheckInterop (self.DefaultCheckInteropTimeService (), secondOperand, trace);
        }

        public static IObservable<ICheckInteropState> CheckInterop(this IPivService2 self, TimeSpan delay, decimal? secondOperand, bool trace = false)
        {
            var timeService = self.GetCheckInteropTimeService (delay);

            return self.CheckInterop (timeService, secondOperand, trace);
        }

        public static IObservable<ICheckInteropState> CheckInterop(this IPivService2 self, TimeSpan delay, bool trace = false)
        {
            return self.CheckInterop (delay, default (decimal?), trace);
        }

        public static IObservable<ICheckInteropState> CheckInterop(this IPivService2 self, IObservable<ITimeService> timeServiceS, bool trace = false)
        {
            return self.CheckInterop (timeServiceS, default (decimal?), trace);
        }

        public static IObservable<ICheckInteropState> CheckInterop(this IPivService2 self, IObservable<ITimeService> timeServiceS, decimal? secondOperand, bool trace = false)
        {
            // Each emitted time service starts its own check, so several time services can produce
            // interleaved results.
            return timeServiceS.SelectMany (timeService => self.CheckInterop (timeService, secondOperand, trace));
        }
        

        private static IObservable<ITimeService> DefaultCheckInteropTimeService(this IPivService2 self)
        {
            // If we are online ...
            // * We can use the remote time service for SOAP checks where we need to be synchronized.
            // * We can use the remote time service for security related applications such as login.
            // * The drawback is that the service is unavailable after site maintenance,
            //   but we are still online, at least as long as SOAP services work.
            //   To overcome this deficiency, we may flag an unknown state in the UI.

            // If we are offline ...
            // * The remote time service will never reconnect
            //   which will block here most likely forever.
            // * We should not use the local time service for security related applications such as login,
            //   because of possible time manipulations in offline mode!
            
            return self.WaitConnected ()
                .SelectMany (state => state.IsOnline == true
                    ? self.RemoteTimeServices.FirstAsync ()
                    : Observable.Return (self.LocalTimeService as ITimeService));
        }

        private static IObservable<ITimeService> GetCheckInteropTimeService(this IPivService2 self, TimeSpan delay)
        {
            // A zero delay means the default choice, which first waits for a settled state. Any
            // other delay, for example 5 seconds, uses the local clock shifted by -5 seconds at
            // once, without waiting.
            return delay == default
                ? self.DefaultCheckInteropTimeService ()
                : Observable.Return (self.LocalTimeService.Delayed (-delay));
        }
    }
}
