using System;
using Grpc.Core;

namespace Alririo.Grpc
{
  /// <summary>
  /// Opens a gRPC channel to a service address.
  /// </summary>
  public interface IGrpcChannelFactory
  {
    Channel CreateChannel(Uri serviceUri);
  }
}
