using System;
using System.Collections.Generic;

namespace Alririo.Grpc.Client
{
  /// <summary>
  /// Shared channels, one per service address, counted: each Get is paired with a Release, and
  /// the last Release shuts the channel down.
  /// </summary>
  public interface IGrpcClientChannelRepository : IEnumerable<IGrpcClientChannel>, IDisposable
  {
    /// <summary>
    /// A channel to a consumer service, opened with the default (plain) channel factory.
    /// </summary>
    IGrpcClientChannel GetConsumerChannel(Uri serviceUri);

    /// <summary>
    /// A channel opened by <paramref name="channelFactory"/> (null: the default factory) when
    /// there is none for the address yet.
    /// </summary>
    IGrpcClientChannel GetClientChannel(Uri serviceUri, IGrpcChannelFactory channelFactory);

    void Release(IGrpcClientChannel channel);
  }
}
