using System;

namespace Alririo.Net
{
  /// <summary>
  /// The local clock and a clock that follows a remote peer's time, as last seen in its replies.
  /// </summary>
  public interface IDualTimeService
  {
    ITimeService Local { get; }

    /// <summary>
    /// The current remote clock; the local clock until a remote time was seen.
    /// </summary>
    ITimeService Remote { get; }

    /// <summary>
    /// Each remote clock set from a remote time; a new subscriber gets the last one first and
    /// waits while none was set yet.
    /// </summary>
    IObservable<ITimeService> Remotes { get; }

    /// <summary>
    /// Sets the remote clock to show <paramref name="remoteTime"/> now.
    /// </summary>
    void AdjustRemote(DateTimeOffset remoteTime);

    /// <summary>
    /// No remote time arrives any more: the remote clock goes on from its last offset to the
    /// local clock, without a new remote clock being published.
    /// </summary>
    void FakeRemote();
  }
}
