using System;

namespace Alririo.Net.Soap
{
  /// <summary>
  /// Writes the send time into a request and reads the peer's time from a reply.
  /// </summary>
  public interface ITimestamper
  {
    /// <summary>
    /// The request carrying <paramref name="timestamp"/> (the same object or a new one).
    /// </summary>
    object Stamp(object request, DateTimeOffset timestamp);

    /// <summary>
    /// The peer's time in a reply; null when the reply carries none.
    /// </summary>
    DateTimeOffset? Peek(object response);
  }
}
