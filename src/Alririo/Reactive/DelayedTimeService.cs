using System;

namespace Alririo.Reactive
{
  /// <summary>
  /// A clock running at a fixed offset from another clock.
  /// </summary>
  [Serializable]
  public sealed class DelayedTimeService : ITimeService
  {
    /// <summary>
    /// A clock that showed <paramref name="referenceTime"/> when <paramref name="timeService"/>
    /// showed its current time, e.g. the server time of a reply against the local clock. Without a
    /// reference time the clock equals <paramref name="timeService"/>.
    /// </summary>
    public DelayedTimeService(ITimeService timeService, DateTimeOffset? referenceTime)
      : this(timeService, referenceTime.HasValue ? referenceTime.Value - timeService.Now : TimeSpan.Zero)
    {
    }

    public DelayedTimeService(ITimeService timeService, TimeSpan offset)
    {
      TimeService = timeService ?? throw new ArgumentNullException(nameof(timeService));
      Offset = offset;
    }

    public ITimeService TimeService { get; }

    public TimeSpan Offset { get; }

    public DateTimeOffset Now => TimeService.Now + Offset;

    public override string ToString() => $"{TimeService}{(Offset < TimeSpan.Zero ? "-" : "+")}{Offset.Duration().Format()}";
  }
}
