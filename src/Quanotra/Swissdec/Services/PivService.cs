/*
 * Talks to a Swissdec PIV endpoint for one ConfigurationId and offers connection monitoring,
 * server-time tracking, error promotion and interoperability checks. The service gets its channel
 * from a factory and turns the channel's ping stream into published connection states. Each online
 * state becomes a DelayedTimeService built from the local clock and the reported server time, and
 * the latest one is replayed to later subscribers. One CompositeDisposable owns the channel and
 * both connections. The extension class drives pings and CheckInterop calls against any
 * IPivService, picking the Elm, Kle or Sua request and response factories by ServiceKind.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Linq;

using Elm;
using Elm.Services;

using Alririo;
using Alririo.Net;
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using Alririo.Security;
using Alririo.Xml;
using Alririo.Xml.Security;

using Quanotra.Swissdec.Services.Resources;

namespace Quanotra.Swissdec.Services
{
    [Obsolete("Use PivService2 instead")]
    public class PivService : IPivService
    {
        /// <summary>
        /// Each optional dependency has a default: EndpointChannelFactory.Default,
        /// TimeService.Local and TaskPoolScheduler.Default.
        /// </summary>
        public PivService(ConfigurationId configurationId,
                          IEndpointChannelFactory channelFactory = null,
                          ITimeService localTimeService = null,
                          IScheduler scheduler = null)
        {
            channelFactory = channelFactory ?? EndpointChannelFactory.Default;
            localTimeService = localTimeService ?? TimeService.Local;
            scheduler = scheduler ?? TaskPoolScheduler.Default;

            this.ConfigurationId = configurationId;
            // ConfigurationId is assigned first, so it is already set when the factory receives
            // this instance. LocalTimeService and both streams are not yet set at that point.
            this.Channel       = channelFactory.CreateChannel(this);
            this.LocalTimeService = localTimeService;

            // Publish with an initial value makes the stream hot. All subscribers share one
            // subscription to the channel's pings, and a new subscriber first gets the latest
            // state, which is Checking until the first ping result arrives. Nothing flows until
            // Connect is called below.
            var portConnectionStates = this.Channel.PingStream
                               .Select(op => op.ToConnectionState())
                               .Publish(ConnectionState.Checking());
            
            // States whose IsOnline is not true are dropped, because only online states yield a
            // server time. Each remaining state gives a new DelayedTimeService. Replay(1) on the
            // given scheduler keeps the latest one, so a subscriber gets the last known server
            // clock at once.
            var servicePserverTimeService = portConnectionStates
                .Where(state => state.IsOnline == true)
                .Select(state => new DelayedTimeService(this.LocalTimeService, state.ServerTime))
                .Replay(1, scheduler);

            // AsObservable hides the connectable types so that callers cannot connect or reconnect
            // the streams themselves.
            this.ConnectionStates     = portConnectionStates.AsObservable();
            this.ServerTimeService = servicePserverTimeService.AsObservable();
            
            // The arguments run left to right, so the replayed time stream is connected, and so
            // subscribed to the published states, before those states start flowing. Disposal
            // follows the same order: the channel first, then both connections.
            this.disposable = new CompositeDisposable(this.Channel,
                                                      servicePserverTimeService.Connect(),
                                                      portConnectionStates.Connect());
        }

        public ConfigurationId ConfigurationId { get; }
        public Configuration Configuration => this.ConfigurationId.Configuration;
        public ServiceKind ServiceKind => this.ConfigurationId.Configuration.ToService();
        public ElmVersion ElmVersion   => this.ConfigurationId.ElmVersion;
        

        /// <summary>
        /// Url and both certificates are looked up from the ConfigurationId on every access;
        /// nothing is cached here.
        /// </summary>
        public string Url => PivServiceAddressRepository.GetUrl(this.ConfigurationId);

        public X509Certificate2 ClientCertificate => Security.Certificate.Get(this.ConfigurationId, CertificateKind.Client);

        public X509Certificate2 ServerCertificate => Security.Certificate.Get(this.ConfigurationId, CertificateKind.Server);

        /// <summary>
        /// Exposed as a delegate so that callers can map failures through PromoteError without
        /// reaching the private method.
        /// </summary>
        public Func<Exception, Exception> ToBusinessError => this.PromoteError;

        /// <summary>
        /// Only ISwissdecException implementations and TimeMismatchException count as business
        /// errors; any other exception does not.
        /// </summary>
        public Func<Exception, bool> IsBusinessError => e => e is ISwissdecException || e is TimeMismatchException;

        public IEndpointChannel Channel { get; }

        public IObservable<IConnectionState> ConnectionStates { get; }

        public ITimeService LocalTimeService { get; }

        public IObservable<ITimeService> ServerTimeService { get; }
        
        /// <summary>
        /// Take(1) over the replayed stream gives the latest server time service and completes. If
        /// no online ping has arrived yet, it waits for the first one.
        /// </summary>
        public IObservable<ITimeService> CurrentServerTimeService => this.ServerTimeService.Take(1);

        /// <summary>
        /// A null timeService falls back to the local clock. The ping type follows ServiceKind: Elm
        /// needs only the version, while Kle and Sua take the whole Configuration.
        /// </summary>
        public IPingOp CreatePingOp(ITimeService timeService)
        {
            timeService = timeService ?? this.LocalTimeService;

            switch (this.ServiceKind)
            {
                case ServiceKind.Elm:
                    return new ElmPing(this.ElmVersion, timeService);
                case ServiceKind.Kle:
                    return new Kle.Services.KlePing(this.Configuration, timeService);
                case ServiceKind.Sua:
                    return new Sua.Services.SuaPing(this.Configuration, timeService);
                // Any other ServiceKind throws here instead of falling back to some default ping.
                default:
                    throw new NotImplementedException("Ping operation not implemented for '{0}' configuration"
                                                          .FormatUsing(this.Configuration));
            }
        }

        /// <summary>
        /// Disposal is traced on entry and on exit around disposing the channel and both stream
        /// connections.
        /// </summary>
        public void Dispose()
        {
            Alririo.Diagnostics.TraceMT.WriteLine(">> {0}.Dispose()".FormatUsing(this));
            this.disposable.Dispose();
            Alririo.Diagnostics.TraceMT.WriteLine("<< {0}.Dispose()".FormatUsing(this));
        }

        public override string ToString() => "PIV[{0}]".FormatUsing(this.ConfigurationId);
        

        /// <summary>
        /// Ticks once per ServerTimeSynchroPeriod on the given scheduler, with the subscription
        /// governed by SubscribeWhile on Channel.Online(). The Ping extension is invoked at each
        /// tick as a side effect.
        /// </summary>
        private IObservable<Unit> SynchronizeServerTime(IScheduler scheduler)
        {
            var synchronizePeriodically = Observable.Interval(ServerTimeSynchroPeriod, scheduler)
                                                    .ToVoid()
                                                    .SubscribeWhile(this.Channel.Online());

            var syncStates = synchronizePeriodically.Do(_ => PivServiceExtensions.Ping(this));

            return syncStates;
        }

        /// <summary>
        /// Maps a failure to the most specific exception it can. A SOAP fault goes straight to
        /// detail parsing. HTTP and web endpoint errors first have their response content parsed as
        /// SOAP. Anything else is returned as it is. If promotion itself throws, that exception is
        /// converted with ToSwissdec and returned instead of propagating, and the outcome is traced
        /// either way.
        /// </summary>
        private Exception PromoteError(Exception inner)
        {
            Alririo.Diagnostics.TraceMT.WriteLine(">>>> {0}.PromoteError()".FormatUsing(this));

            Exception result;

            try
            {
                switch (inner)
                {
                    case SoapFaultException soapFaultException:
                        result = this.PromoteSoapFaultException(soapFaultException);
                        break;

                    case HttpEndpointException httpEndpointException:
                        result = this.PromoteErrorContent(httpEndpointException.Content, httpEndpointException);
                        break;
                    
                    case WebEndpointException webEndpointException:
                        result = this.PromoteErrorContent(webEndpointException.Content, webEndpointException);
                        break;

                    default:
                        result = inner;
                        break;
                }
            }
            catch (Exception exc)
            {
                result = exc.ToSwissdec();
            }

            Alririo.Diagnostics.TraceMT.WriteLine("<<<< {0}.PromoteError() -> {1}".FormatUsing(this, result.FormatMessageTree()));
            return result;
        }

        /// <summary>
        /// The content is parsed only if SoapData reports it valid. It is decrypted with the client
        /// certificate and its signature is checked against the server certificate, the reverse of
        /// the roles used when sending. If no SOAP fault is found in the body, the original
        /// endpoint exception is returned.
        /// </summary>
        private Exception PromoteErrorContent(string content, Exception innerException)
        {
            var soapData = new SoapData(content, false);

            if (soapData.IsValid())
            {
                var parserOptions = new SoapParserOptions()
                {
                    DecryptionCertificate = this.ClientCertificate,
                    SignatureCertificates = new[] { this.ServerCertificate }
                };

                var parser = new SoapParser(soapData, parserOptions);
                var soapMessage = parser.Parse();

                // TryParse yields null when the body is not a fault, and then the code falls
                // through to return the endpoint exception.
                var soapException = SoapFaultException.TryParse(soapMessage.BodyContentElement, innerException);
                
                if (soapException != null)
                {
                    return this.PromoteSoapFaultException(soapException);
                }
            }

            return innerException;
        }

        /// <summary>
        /// Picks the detail parser by configuration family. Elm PIV maps to
        /// SalaryDeclarationFaultException, Kle PIV to IncidentDeclarationFaultException and Sua
        /// PIV to OrganizationAuthenticationFaultException. A missing detail, any other
        /// configuration, or a TryParse that yields null all lead back to the generic SOAP fault.
        /// </summary>
        private Exception PromoteSoapFaultException(SoapFaultException soapFaultException)
        {
            var detail = soapFaultException.Detail;

            if (detail != null)
            {
                var configuration = this.Configuration;

                Exception result =
                    configuration.IsElmPiv()
                        ? Elm.Data.SalaryDeclarationFaultException.TryParse(detail, soapFaultException)
                        : configuration.IsKlePiv()
                            ? Kle.Data.IncidentDeclarationFaultException.TryParse(detail, soapFaultException)
                            : configuration.IsSuaPiv()
                                ? Sua.Data.OrganizationAuthenticationFaultException.TryParse(detail, soapFaultException)
                                : (Exception)null;
                                    
                if (result != null)
                {
                    return result;
                }
            }

            return soapFaultException;
        }
        

        /// <summary>
        /// One day, used only by SynchronizeServerTime as its interval.
        /// </summary>
        private static readonly TimeSpan ServerTimeSynchroPeriod = TimeSpan.FromDays(1);

        /// <summary>
        /// Owns the channel and both stream connections made in the constructor; disposing it ends
        /// the published and replayed streams.
        /// </summary>
        private readonly CompositeDisposable disposable;
    }



    /// <summary>
    /// Stateless helpers that drive pings and interoperability checks through an IPivService's
    /// channel, certificates and time services.
    /// </summary>
    [Obsolete("Use PivService2Extensions instead")]
    public static class PivServiceExtensions
    {
        // Delegate used by the CheckInterop() extension method.
        private delegate ICheckInteropRequest RequestFactory(ConfigurationId configurationId,
                                                             string          umlautString,
                                                             decimal         firstOperand,
                                                             decimal         secondOperand,
                                                             DateTime        systemDateTime);

        // Delegate used by the CheckInterop() extension method.
        private delegate ICheckInteropResponse ResponseFactory(XDocument document);

        // Extension method optionally accepting an pingTrigger that acts as a recurrrent trigger 
        // to whom the ping channel will respond by initiating a new ping operation.
        public static IObservable<IConnectionState> Ping(this IPivService self,
                                                         IObservable<Unit> pingTrigger = null,
                                                         ITimeService      timeService = null,
                                                         IScheduler        scheduler = null)
        {
            // Defaults are the task pool scheduler and the service's own local clock, used when
            // the caller supplies neither.
            scheduler = scheduler ?? TaskPoolScheduler.Default;
            timeService = timeService ?? self.LocalTimeService;

            // Without a trigger a single ping runs. With one, each trigger value starts a new
            // ping, and SelectMany merges their states, so pings may overlap if one lasts longer
            // than the gap between triggers.
            return pingTrigger == null
                   ? self.PingCore(timeService, scheduler)
                   : pingTrigger.SelectMany(_ => self.PingCore(timeService, scheduler));
        }

        // Issues a CheckInteropRequest
        public static IObservable<ICheckInteropState> CheckInterop(this IPivService self,
                                                                   decimal? secondOperand = null,
                                                                   TimeSpan delay = default(TimeSpan),
                                                                   IScheduler scheduler = null)
        {
            scheduler = scheduler ?? TaskPoolScheduler.Default;

            // Because the default delay is zero, a zero delay selects the last known server time,
            // which waits for an online ping if none has arrived yet. Any other value uses the
            // local clock passed through Delayed(-delay), so the server time is not consulted at
            // all.
            IObservable<ITimeService> referenceTimeService = delay == default(TimeSpan)
                                                               ? self.CurrentServerTimeService
                                                               // In case of intentional latency we take the 
                                                               // the current time shifted by the latency:
                                                               : Observable.Return(self.LocalTimeService.Delayed(-delay));

            // For each reference time service, the factories are chosen by ServiceKind. An
            // unsupported kind gives an error notification on subscription rather than throwing
            // when CheckInterop is called.
            return
                from ts in referenceTimeService
                    from state in
                        self.ServiceKind == ServiceKind.Elm
                       ? self.CheckInterop(ts, ElmFactory.CreateRequest, ElmFactory.CreateResponse, secondOperand, scheduler)
                       : self.ServiceKind == ServiceKind.Kle
                          ? self.CheckInterop(ts, KleFactory.CreateRequest, KleFactory.CreateResponse, secondOperand, scheduler)
                          : self.ServiceKind == ServiceKind.Sua
                             ? self.CheckInterop(ts, SuaFactory.CreateRequest, SuaFactory.CreateResponse, secondOperand, scheduler)
                             : Observable.Throw<ICheckInteropState>
                                       (
                                            new NotImplementedException
                                                ("Check interop not implemented for '{0}' configuration"
                                                    .FormatUsing(self.Configuration))
                                        )
                select state;
        }

        // Extension method generating the Ping request and parsing the Ping response.
        private static IObservable<IConnectionState> PingCore(this IPivService self, 
                                                              ITimeService timeService, 
                                                              IScheduler scheduler)
        {
            // Each ping result becomes a connection state. The stream fails with a
            // TimeoutException if a state takes longer than the 30 seconds passed through
            // DebugAware, and every notification is traced under the service's name.
            return self.Channel.Ping(timeService, scheduler)
                       .Select(ping => ping.ToConnectionState())
                       .Timeout(TimeSpan.FromSeconds(30).DebugAware())
                       .Trace("{0}.Ping".FormatUsing(self));
        }

        // Extension method generating the CheckInterop request which is parametrized for Elm, Kle 
        // or Sua.
        private static IObservable<ICheckInteropState> CheckInterop
            (this IPivService self,
             ITimeService referenceTimeService,
             RequestFactory requestFactory,
             ResponseFactory responseFactory,
             decimal? secondOperand,
             IScheduler scheduler)
        {
            // In the hope of finding evil characters on the wire:
            secondOperand = (secondOperand ?? 1.00M).Ensure2Decimals();
            // The umlaut string and the first operand are fixed test values. The request object
            // that carries them is paired with the response later, so the two can be compared.
            var umlautString = "ÄËÖÜÁÉÓÚÀÈÒÙÂÊÔÛ";
            // Written with two decimals, like the second operand after Ensure2Decimals, so both go
            // out with the same precision.
            var firstOperand = 999000000000.00M;              
            
            // We need to keep a trace of the original request in order to map 
            // the response to it...
            ICheckInteropRequest checkInteropRequest = null;

            
            // Upload receives a factory rather than a finished request. CreateSecureInteropRequest
            // therefore runs when the upload starts, and it fills the captured checkInteropRequest
            // before Select pairs it with the SOAP response. Each response is then parsed into a
            // state, and the stream is traced under the service's name.
            var upload =
                                self.Channel.Upload(() => self.CreateSecureInteropRequest(referenceTimeService,
                                                                                          requestFactory,
                                                                                          secondOperand,
                                                                                          umlautString,
                                                                                          firstOperand,
                                                                                          out checkInteropRequest),
                                                    true,
                                                    scheduler)
                                                    .Select(soapResponse =>
                                                                self.CreateInteropState(soapResponse, 
                                                                                        checkInteropRequest,
                                                                                        responseFactory))
                                                    .Trace("{0}.Check".FormatUsing(self));

            return upload;
        }

        // Creates a check interop request within a secure SOAP envelope.
        private static IRequest CreateSecureInteropRequest
            (this IPivService self,
             ITimeService referenceTimeService,
             RequestFactory requestFactory,
             decimal? secondOperand,
             string umlautString,
             decimal firstOperand,
             out ICheckInteropRequest checkInteropRequest)
        {
            // The request date comes from the reference clock chosen by CheckInterop, either
            // server time or the delayed local clock, taken as a local DateTime.
            var systemDateTime = referenceTimeService.Now.LocalDateTime;
            // secondOperand has a value here because CheckInterop replaces null with 1.00 before
            // calling this method.
            checkInteropRequest = requestFactory
                                        (
                                            self.ConfigurationId,
                                            umlautString,
                                            firstOperand,
                                            secondOperand.Value,
                                            systemDateTime
                                        );

            // Signed with the client certificate and encrypted for the server certificate. The
            // builder result travels on as requestContext so that the response parser can later
            // read its signature values.
            var options = new SoapBuilderOptions
            {
                SignatureCertificates = new[] { self.ClientCertificate },
                EncryptionCertificate = self.ServerCertificate                    
            };
            var builder = new SoapBuilder(checkInteropRequest.ToXmlDocument(), options);
            // The envelope is stamped from the same reference clock as the request body, so both
            // carry a consistent time.
            var result  = builder.Build(referenceTimeService.Now);
            var request = new Request(data: new SoapData(result.EncryptedDocument), requestContext: result);

            return request;
        }

        // The body content of the response is parsed into a typed structure in order to map it to 
        // the corresponding request.
        private static ICheckInteropState CreateInteropState
            (this IPivService self,
             IResponse soapResponse,
             ICheckInteropRequest request,
             ResponseFactory responseFactory)
        {
            // The signature values of the sent envelope come back through the request context.
            // They are null if that context is not a SoapBuilderResult.
            var signatureValues = (soapResponse.RequestContext as SoapBuilderResult)?.SignatureValues;
                    
            var parserOptions = new SoapParserOptions(signatureValues)
            {
                DecryptionCertificate = self.ClientCertificate,
                SignatureCertificates = new[] { self.ServerCertificate }
            };

            // Decrypted with the client certificate and checked against the server certificate,
            // mirroring how the request was built.
            XmlDocument soapBodyContent = new SoapParser(new SoapData(soapResponse.Data), parserOptions)
                                              .Parse()
                                              .BodyContentDocument;

            // The body goes to the service-specific factory as an XDocument, and the typed result
            // is bundled with the original request to form the state.
            ICheckInteropResponse response = responseFactory(soapBodyContent.ToXDocument());
            
            return new CheckInteropBundle(request, response).ToCheckInteropState();
        }




        /// <summary>
        /// Elm builds its own CheckInteropRequest from the version, a user agent converted for that
        /// version and the monitoring id. Kle and Sua wrap generated CheckInteroperability data
        /// instead.
        /// </summary>
        private static class ElmFactory
        {
            // Since Elm provides its taylored type CheckInteropRequestData, this method needs to
            // have a proper implementation.
            public static ICheckInteropRequest CreateRequest(ConfigurationId configurationId,
                                                             string          umlautString,
                                                             decimal         firstOperand,
                                                             decimal         secondOperand,
                                                             DateTime        systemDateTime)
            {
                // The monitoring id and user agent both come from ConsumerInfo.Salaires and depend
                // on the Configuration only, not on the version.
                var monitoringId = ConsumerInfo.Salaires.GetMonitoringId(configurationId.Configuration);
                var userAgent    = ConsumerInfo.Salaires.GetUserAgent(configurationId.Configuration);

                return new Elm.Data.CheckInteropRequest
                              (
                                    configurationId.ElmVersion,
                                    Elm.Data.UserAgent.Convert(configurationId.ElmVersion, userAgent),
                                    umlautString,
                                    firstOperand,
                                    secondOperand,
                                    systemDateTime,
                                    monitoringId
                                );
            }

            // Since Elm provides its taylored type CheckInteropResponse, this method needs to
            // have a proper implementation.
            public static ICheckInteropResponse CreateResponse(XDocument responseDocument)
            {
                // Deserialized directly into Elm's own response type through the shared
                // ElmXmlTypeConverter instance.
                return Elm.Data.ElmXmlTypeConverter.Instance
                          .Deserialize<Elm.Data.CheckInteropResponse>(responseDocument);
            }
        }

        private static class KleFactory
        {
            // Since Kle provides its taylored wrapper type CheckInteropRequest, this method needs to
            // have a proper implementation.
            public static ICheckInteropRequest CreateRequest(ConfigurationId configurationId,
                                                             string          umlautString,
                                                             decimal         firstOperand,
                                                             decimal         secondOperand,
                                                             DateTime        systemDateTime)
            {
                // Uses the same consumer info as Elm, but the user agent is converted without a
                // version.
                var monitoringId = ConsumerInfo.Salaires.GetMonitoringId(configurationId.Configuration);
                var userAgent    = ConsumerInfo.Salaires.GetUserAgent(configurationId.Configuration);

                var data = new Kle.Xsd.IncidentDeclarationService.CheckInteroperability
                {
                    UserAgent        = Kle.Data.UserAgent.Convert(userAgent),
                    UmlautString     = umlautString,
                    FirstOperand     = firstOperand,
                    SecondOperand    = secondOperand,
                    SystemDateTime   = systemDateTime,
                    MonitoringID     = monitoringId
                };

                return new Kle.Data.CheckInteropRequest(data);
            }

            // Since Kle provides its taylored type CheckInteropResponse, this method needs to
            // have a proper implementation.
            public static ICheckInteropResponse CreateResponse(XDocument responseDocument)
            {
                // The generated response type is deserialized with the Kle converter and then
                // wrapped, so callers only see ICheckInteropResponse.
                var data = Kle.Data.KleXmlTypeConverter.Instance.Deserialize<Kle.Xsd.IncidentDeclarationService.CheckInteroperabilityResponse>(responseDocument);

                return new Kle.Data.CheckInteropResponse(data);
            }
        }

        private static class SuaFactory
        {
            // Since Sua provides its taylored wrapper type CheckInteropRequest, this method needs to
            // have a proper implementation.
            public static ICheckInteropRequest CreateRequest(ConfigurationId configurationId,
                                                             string          umlautString,
                                                             decimal         firstOperand,
                                                             decimal         secondOperand,
                                                             DateTime        systemDateTime)
            {
                // Uses the same consumer info as Kle, with the user agent converted by Sua's own
                // UserAgent type.
                var monitoringId = ConsumerInfo.Salaires.GetMonitoringId(configurationId.Configuration);
                var userAgent    = ConsumerInfo.Salaires.GetUserAgent(configurationId.Configuration);

                var data = new Sua.Xsd.OrganizationAuthenticationService.CheckInteroperability
                {
                    UserAgent        = Sua.Data.UserAgent.Convert(userAgent),
                    UmlautString     = umlautString,
                    FirstOperand     = firstOperand,
                    SecondOperand    = secondOperand,
                    SystemDateTime   = systemDateTime,
                    MonitoringID     = monitoringId
                };

                return new Sua.Data.CheckInteropRequest(data);
            }

            // Since Sua provides its taylored type CheckInteropResponse, this method needs to
            // have a proper implementation.
            public static ICheckInteropResponse CreateResponse(XDocument responseDocument)
            {
                // The generated response type is deserialized with the Sua converter and then
                // wrapped in Sua's CheckInteropResponse.
                var data = Sua.Data.SuaXmlTypeConverter.Instance.Deserialize<Sua.Xsd.OrganizationAuthenticationService.CheckInteroperabilityResponse>(responseDocument);

                return new Sua.Data.CheckInteropResponse(data);
            }
        }
    }
}
