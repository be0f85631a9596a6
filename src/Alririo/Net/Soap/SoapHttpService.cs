using System;
using System.Net.Http;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Alririo.Diagnostics;
using Alririo.Net.Http;
using Alririo.Reactive;

namespace Alririo.Net.Soap
{
  /// <summary>
  /// Sends request objects as SOAP 1.1 POSTs to one address: the middleware builds the envelope
  /// and takes the reply, the policy retries and breaks.
  /// </summary>
  public class SoapHttpService
  {
    public SoapHttpService(HttpService httpService, SoapMiddleware middleware, SoapHttpServicePolicy policy)
    {
      HttpService = httpService ?? throw new ArgumentNullException(nameof(httpService));
      Middleware = middleware ?? throw new ArgumentNullException(nameof(middleware));
      Policy = policy ?? throw new ArgumentNullException(nameof(policy));
    }

    public HttpService HttpService { get; }

    public SoapMiddleware Middleware { get; }

    public SoapHttpServicePolicy Policy { get; }

    /// <summary>
    /// Sends the request stamped with the local time.
    /// </summary>
    public IObservable<SoapResponse> Send(object request, bool trace = false)
    {
      return Send(request, LocalTimeService.Default, trace);
    }

    /// <summary>
    /// Sends the request, stamped with the time of <paramref name="timeService"/>, once per
    /// subscription, and yields the reply as the middleware took it (see
    /// <see cref="SoapResponse.EnsureSuccess"/>). A request that could not be built or sent, or
    /// got no answer after the policy's retries, goes to the middleware as a reply without
    /// status and with the cause as its error: the base middleware fails with it, a middleware
    /// that reports errors elsewhere may yield it.
    /// </summary>
    public IObservable<SoapResponse> Send(object request, ITimeService timeService, bool trace = false)
    {
      return Observable.FromAsync(cancellationToken => SendAsync(request, timeService ?? LocalTimeService.Default, trace, cancellationToken));
    }

    public override string ToString() => $"Soap[{HttpService.Address}]";

    private async Task<SoapResponse> SendAsync(object request, ITimeService timeService, bool trace, CancellationToken cancellationToken)
    {
      var timestamp = timeService.Now;
      var soapRequest = new SoapRequest(request, timestamp, null, null);
      SoapResponse soapResponse;

      try
      {
        soapRequest = Middleware.CreateRequest(request, timestamp);
        var content = soapRequest.SentDocument.OuterXml;

        if (trace)
        {
          TraceMT.WriteLine("{0} >> {1}", this, soapRequest);
        }

        using (var httpResponse = await Policy.ExecuteAsync(token => SendOnce(content, token), cancellationToken).ConfigureAwait(false))
        {
          var text = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
          soapResponse = new SoapResponse(soapRequest, httpResponse.StatusCode, text);
        }
      }
      catch (Exception e) when (!cancellationToken.IsCancellationRequested)
      {
        soapResponse = SoapResponse.Failed(soapRequest, new SoapException($"No reply from {HttpService.Address}: {e.Message}", e));
      }

      soapResponse = Middleware.Receive(soapResponse);

      if (trace)
      {
        TraceMT.WriteLine("{0} << {1}", this, soapResponse);
      }

      return soapResponse;
    }

    private Task<HttpResponseMessage> SendOnce(string content, CancellationToken cancellationToken)
    {
      var httpRequest = new HttpRequestMessage(HttpMethod.Post, HttpService.Address)
      {
        Content = new StringContent(content, Encoding.UTF8, "text/xml"),
      };
      httpRequest.Headers.Add("SOAPAction", "\"\"");

      Middleware.OnSending(httpRequest);

      return HttpService.SendAsync(httpRequest, cancellationToken);
    }
  }
}
