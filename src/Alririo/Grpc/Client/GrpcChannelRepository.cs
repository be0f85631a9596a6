/*
 * Keeps one shared client channel per service URI, as the interface's counted Get/Release pairing
 * describes. GetClientChannel builds a GrpcClientChannel only when the URI has no entry yet, and
 * Release hands the entry back by URI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alririo.Collections;

namespace Alririo.Grpc.Client
{
  public class GrpcChannelRepository : IGrpcClientChannelRepository
  {
    public IGrpcClientChannel GetConsumerChannel(Uri serviceUri)
    {
      // A null factory makes GrpcClientChannel fall back to GrpcChannelFactory.Insecure.
      return GetClientChannel(serviceUri, null);
    }

    public IGrpcClientChannel GetClientChannel(Uri serviceUri, IGrpcChannelFactory channelFactory)
    {
      return repo.GetOrAdd(serviceUri, uri => new GrpcClientChannel(uri, channelFactory));
    }

    public void Release(IGrpcClientChannel channel)
    {
      if (channel != null)
      {
        repo.Release(channel.ServiceUri);
      }
    }

    public void Dispose()
    {
      repo.Dispose();
    }

    public IEnumerator<IGrpcClientChannel> GetEnumerator()
    {
      return repo.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    private readonly Repository<Uri, IGrpcClientChannel> repo = new Repository<Uri, IGrpcClientChannel>();
  }
}
