/*
 * SOAP middleware that turns off caching on outgoing requests and stamps each request with a
 * timestamp through the injected timestamper. It feeds each committed response into its own
 * connection monitor. The timestamper reads the remote time back from the response, which gives
 * either an online state or a time mismatch. A SoapException during commit is reported to the
 * monitor as an error instead of being rethrown. Disposing the middleware disposes the monitor.
 */
using Alririo.Net.Soap;
using Alririo.Reactive;
using Alririo.Xml;
using Alririo.Xml.Security;
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Quanotra.Swissdec.Services
{
    public class PivMiddleware : SoapMiddleware, IDisposable
    {
        private static readonly CacheControlHeaderValue NoCache = new CacheControlHeaderValue () { NoCache = true };     
        
        
        public PivConnectionMonitor ConnectionMonitor { get; } = new PivConnectionMonitor ();
        
        
        public PivMiddleware(ISoapOptionsFactory soapOptionsFactory, IXmlTypeConverter typeConverter, ITimestamper timestamper)
            : base (soapOptionsFactory, typeConverter)
        {
            Timestamper = timestamper;
        }
        
        public void Dispose()
        {
            ConnectionMonitor.Dispose ();
        }

        public override void OnSending(HttpRequestMessage httpRequest)
        {
            httpRequest.Headers.CacheControl = NoCache;
            
            httpRequest.Headers.AddQualityMediaType (httpRequest.Content.Headers.ContentType);

            base.OnSending (httpRequest);
        }

        protected override object CommitRequest(object request, DateTimeOffset timestamp)
        {
            // The request is stamped before the base commit, so the base class commits the stamped
            // request.
            request = Timestamper.Stamp (request, timestamp);
            
            return base.CommitRequest (request, timestamp);
        }

        protected override SoapResponse CommitResponse(SoapResponse soapResponse)
        {
            try
            {
                soapResponse = base.CommitResponse (soapResponse);

                // May yield null, in which case OnSoapResponse ignores the response.
                var remoteTime = Timestamper.Peek (soapResponse.Response);

                ConnectionMonitor.OnSoapResponse (soapResponse, remoteTime);

                return soapResponse;
            }
            catch (SoapException e)
            {
                // The inner exception, when there is one, is reported so the monitor sees the
                // underlying cause. The response returned is whichever value was last assigned:
                // the original one if the base commit threw.
                var error = e.InnerException ?? e;

                ConnectionMonitor.OnError (error);

                return soapResponse;
            }
        }
        
        
        ITimestamper Timestamper { get; }

    }
}
