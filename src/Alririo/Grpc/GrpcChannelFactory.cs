using System;
using Grpc.Core;

namespace Alririo.Grpc
{
  /// <summary>
  /// Plain (unencrypted) channels to host and port of the address, for services on the same
  /// machine or network.
  /// </summary>
  public class GrpcChannelFactory : IGrpcChannelFactory
  {
    public static readonly GrpcChannelFactory Insecure = new GrpcChannelFactory();

    public Channel CreateChannel(Uri serviceUri)
    {
      return new Channel(serviceUri.Host, serviceUri.Port, ChannelCredentials.Insecure);
    }
  }
}
