using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reactive.Linq;
using System.Text;
using System.Xml;
using Alririo.Net.Soap;
using Alririo.Security;
using Alririo.Xml.Security;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Security;
using Quanotra.Swissdec.Services;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The live service path of 006 (PivService2, its PivMiddleware and PivConnectionMonitor) on
    /// the 009 SOAP / WS-Security layer, against the stand-in distributor.
    /// </summary>
    [Collection("sd")]
    public class PivServiceTests
    {
        private const string Ds = "http://www.w3.org/2000/09/xmldsig#";
        private const string Xenc = "http://www.w3.org/2001/04/xmlenc#";
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(60);
        private static readonly ConfigurationId Stable4 = new ConfigurationId(Configuration.Stable, 4.0m);

        [Fact]
        public void DeclarationGoesOutSignedAndEncryptedAndTheRepliesAreVerifiedAndRead()
        {
            using (var service = PivService2Factory.CreateService(Stable4))
            {
                var declaration = SendRequest.Extract(TestData.DeclarationPath);

                var reply = service.SoapService.Send(declaration).Timeout(Wait).Wait();

                // Out: signed in the clear, encrypted on the wire.
                Assert.Single(reply.SignedRequestDocument.GetElementsByTagName("Signature", Ds));
                Assert.Single(reply.SignedRequestDocument.GetElementsByTagName("DeclareSalary", declaration.Document.Root.Name.NamespaceName));
                Assert.Single(reply.SoapRequest.SentDocument.GetElementsByTagName("EncryptedData", Xenc));
                Assert.DoesNotContain("Muster", reply.SoapRequest.SentDocument.OuterXml);

                // Back: decrypted, its signature kept, read as the response with the job key.
                var response = Assert.IsType<DeclareSalaryResponse>(reply.EnsureSuccess().Response);
                Assert.False(string.IsNullOrEmpty(response.JobKey));
                Assert.Single(reply.SignedResponseDocument.GetElementsByTagName("Signature", Ds));

                // The status poll the code builds from both is answered for that job.
                var status = service.SoapService.Send(new GetStatusFromDeclareSalaryRequest(declaration, response)).Timeout(Wait).Wait();
                Assert.IsType<GetStatusFromDeclareSalaryResponse>(status.EnsureSuccess().Response);
            }
        }

        [Fact]
        public void AWrongJobKeyGetsTheJobKeyFaultAndATamperedRequestASoapFault()
        {
            using (var service = PivService2Factory.CreateService(Stable4))
            {
                var declaration = SendRequest.Extract(TestData.DeclarationPath);

                var reply = service.SoapService.Send(new GetStatusFromDeclareSalaryRequest(declaration.RequestContext, "NO-SUCH-JOB")).Timeout(Wait).Wait();

                Assert.False(reply.IsSuccess);
                Assert.Equal(HttpStatusCode.InternalServerError, reply.StatusCode);
                var detail = reply.Error.Fault.Detail.ChildNodes.OfType<XmlElement>().Single();
                var fault = SalaryDeclarationFaultException.TryParse(detail, reply.Error);
                Assert.NotNull(fault);
                Assert.True(fault.IsJobKeyInvalid);

                // A request whose encrypted body was swapped on the way for that of another request:
                // it decrypts, but its signature does not cover it.
                var middleware = service.SoapService.Middleware;
                var request = middleware.CreateRequest(declaration, DateTimeOffset.Now);
                var other = middleware.CreateRequest(new ElmXmlTypeFactory(Stable4, ConsumerInfo.Salaires).CreatePingRequest(), DateTimeOffset.Now);
                new SoapData(request.SentDocument).Body.InnerXml = new SoapData(other.SentDocument).Body.InnerXml;

                var tampered = middleware.Receive(Post(request));

                Assert.False(tampered.IsSuccess);
                Assert.Equal("soap:Client", tampered.Error.Fault?.Code);
            }
        }

        [Fact]
        public void RepliesNotSignedByTheServerAsSentAreRejected()
        {
            using (var service = PivService2Factory.CreateService(Stable4))
            {
                var middleware = service.SoapService.Middleware;
                var factory = new ElmXmlTypeFactory(Stable4, ConsumerInfo.Salaires);
                var ping = Post(middleware.CreateRequest(factory.CreatePingRequest(), DateTimeOffset.Now));
                var interop = Post(middleware.CreateRequest(factory.CreateCheckInteropRequest(), DateTimeOffset.Now));

                var genuine = middleware.Receive(ping);
                Assert.IsType<PingResponse>(genuine.EnsureSuccess().Response);
                var payload = ((PingResponse) genuine.Response).Document;
                var client = Certificate.Get(Stable4, CertificateKind.Client);

                // The body of another genuine reply under this reply's signature.
                var spliced = new SoapData(ping.Content);
                var other = new SoapData(interop.Content);
                spliced.Body.InnerXml = other.Body.InnerXml;
                Rejected<SignatureException>(ping, spliced.ToString());

                // Encrypted for the client, but not signed.
                var unsigned = new SoapBuilder(payload).Build(new SoapBuilderOptions { EncryptionCertificate = client });
                Rejected<SignatureException>(ping, unsigned.Document.OuterXml);

                // Signed by a key other than the server's.
                var foreign = new SoapBuilder(payload).Build(new SoapBuilderOptions { SignatureCertificates = new[] { client }, EncryptionCertificate = client });
                Rejected<SignatureException>(ping, foreign.Document.OuterXml);

                // Signed, but not encrypted.
                Rejected<EncryptionException>(ping, foreign.SignedDocument.OuterXml);

                // What failed is the connection's state too.
                var monitor = ((PivMiddleware) middleware).ConnectionMonitor;
                Assert.False(monitor.State.IsReady);
                Assert.IsType<EncryptionException>(monitor.State.Exception);

                void Rejected<T>(SoapResponse sent, string text) where T : Exception
                {
                    var taken = middleware.Receive(new SoapResponse(sent.SoapRequest, HttpStatusCode.OK, text));
                    Assert.False(taken.IsSuccess);
                    Assert.Null(taken.Response);
                    Assert.IsType<T>(taken.Error.InnerException);
                }
            }
        }

        [Fact]
        public void TheMonitorTellsOnlineTimeMismatchAndOffline()
        {
            using (var monitor = new PivConnectionMonitor())
            {
                Assert.Equal(ConnectionStatus.Checking, monitor.State.Status);
                Assert.Null(monitor.IsOnline);
                var reply = new SoapResponse(new SoapRequest(null, DateTimeOffset.Now, null, null), HttpStatusCode.OK, string.Empty);

                // Within two minutes of the local clock: online, and the remote clock follows the server.
                monitor.OnSoapResponse(reply, DateTimeOffset.Now.AddSeconds(90));
                Assert.Equal(ConnectionStatus.Online, monitor.State.Status);
                Assert.True(monitor.State.IsReady);
                Assert.InRange((monitor.DualTimeService.Remote.Now - DateTimeOffset.Now).TotalSeconds, 85, 95);

                // Further off, in either direction: reached, but not ready.
                monitor.OnSoapResponse(reply, DateTimeOffset.Now.AddMinutes(3));
                Assert.Equal(ConnectionStatus.TimeMismatch, monitor.State.Status);
                Assert.True(monitor.IsOnline);
                Assert.False(monitor.State.IsReady);
                Assert.IsType<TimeMismatchException>(monitor.State.Exception);
                monitor.OnSoapResponse(reply, DateTimeOffset.Now.AddMinutes(-3));
                Assert.Equal(ConnectionStatus.TimeMismatch, monitor.State.Status);

                // A broken transport keeps what was known about the server.
                monitor.OnBreak(null, new HttpRequestException("connection refused"));
                Assert.True(monitor.IsOnline);
                Assert.False(monitor.State.IsReady);
                Assert.Equal("connection refused", monitor.State.Exception.Message);

                // A failure status while retrying: offline, with the status as the cause.
                monitor.OnRetry(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable), null);
                Assert.Equal(ConnectionStatus.Offline, monitor.State.Status);
                Assert.Contains("503", monitor.State.Exception.Message);
            }

            // A SOAP fault before anything is known means the server answered.
            using (var monitor = new PivConnectionMonitor())
            {
                monitor.OnError(new SoapException("fault"));
                Assert.True(monitor.IsOnline);
                Assert.False(monitor.State.IsReady);
            }
        }

        /// <summary>
        /// Posts the envelope as sent to the address of the configuration.
        /// </summary>
        private static SoapResponse Post(SoapRequest request)
        {
            using (var client = new HttpClient())
            using (var message = new HttpRequestMessage(HttpMethod.Post, PivServiceAddressRepository.GetUrl(Stable4)))
            {
                message.Content = new StringContent(request.SentDocument.OuterXml, Encoding.UTF8, "text/xml");
                message.Headers.Add("SOAPAction", "\"\"");
                var response = client.SendAsync(message).Result;
                return new SoapResponse(request, response.StatusCode, response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
