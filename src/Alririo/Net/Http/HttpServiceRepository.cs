using System;
using System.Collections.Generic;

namespace Alririo.Net.Http
{
  /// <summary>
  /// The HTTP services of the process, one per address; they live as long as the process.
  /// </summary>
  public class HttpServiceRepository
  {
    public static readonly HttpServiceRepository Instance = new HttpServiceRepository();

    public HttpService Get(Uri address)
    {
      lock (services)
      {
        if (!services.TryGetValue(address, out var service))
        {
          service = new HttpService(address);
          services.Add(address, service);
        }
        return service;
      }
    }

    private readonly Dictionary<Uri, HttpService> services = new Dictionary<Uri, HttpService>();
  }
}
