/*
 * Opens a gRPC Channel to one service URI, through the insecure factory unless another is given.
 * Dispose blocks until that channel has shut down.
 */
using System;
using Grpc.Core;

namespace Alririo.Grpc.Client
{
  public class GrpcClientChannel : IGrpcClientChannel
  {
    public GrpcClientChannel(Uri serviceUri, IGrpcChannelFactory channelFactory = null)
    {
      ServiceUri = serviceUri ?? throw new ArgumentNullException(nameof(serviceUri));
      GrpcChannel = (channelFactory ?? GrpcChannelFactory.Insecure).CreateChannel(serviceUri);
    }

    public Uri ServiceUri { get; }

    public Channel GrpcChannel { get; }

    public void Dispose()
    {
      GrpcChannel.ShutdownAsync().Wait();
    }

    public override string ToString() => $"GrpcChannel[{ServiceUri}]";
  }
}
