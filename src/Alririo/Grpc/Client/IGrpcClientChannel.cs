using System;
using Grpc.Core;

namespace Alririo.Grpc.Client
{
  /// <summary>
  /// A gRPC channel to one service address; disposing shuts it down.
  /// </summary>
  public interface IGrpcClientChannel : IDisposable
  {
    Uri ServiceUri { get; }

    Channel GrpcChannel { get; }
  }
}
