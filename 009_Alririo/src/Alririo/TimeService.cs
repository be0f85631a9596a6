using Alririo.Reactive;

namespace Alririo
{
  /// <summary>
  /// The standard clocks.
  /// </summary>
  public static class TimeService
  {
    /// <summary>
    /// The machine clock.
    /// </summary>
    public static ITimeService Local => LocalTimeService.Default;
  }
}
