using System.Threading;
using Grpc.Core;

namespace Alririo.Grpc
{
  public static class GrpcCallExtensions
  {
    /// <summary>
    /// The call as an observable exchange: see <see cref="GrpcDuplex{TRequest, TResponse}.Invoke"/>.
    /// </summary>
    public static GrpcDuplex<TRequest, TResponse> Duplex<TRequest, TResponse>(this AsyncDuplexStreamingCall<TRequest, TResponse> call, CancellationToken cancellationToken)
    {
      return new GrpcDuplex<TRequest, TResponse>(call, cancellationToken);
    }
  }
}
