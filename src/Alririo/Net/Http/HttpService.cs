using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Alririo.Net.Http
{
  /// <summary>
  /// One HTTP client for one service address, shared by everyone who talks to that address.
  /// The system proxy is used when <see cref="ProxyEnvironment.UseProxy"/> says so.
  /// </summary>
  public class HttpService : IDisposable
  {
    public HttpService(Uri address)
    {
      Address = address ?? throw new ArgumentNullException(nameof(address));
      client = new HttpClient(new HttpClientHandler { UseProxy = ProxyEnvironment.UseProxy });
    }

    public Uri Address { get; }

    /// <summary>
    /// Sends a request to <see cref="Address"/> (the request's own URI is kept when it has one).
    /// </summary>
    public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
      if (request.RequestUri == null)
      {
        request.RequestUri = Address;
      }
      return client.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken);
    }

    public void Dispose()
    {
      client.Dispose();
    }

    public override string ToString() => $"Http[{Address}]";

    private readonly HttpClient client;
  }
}
