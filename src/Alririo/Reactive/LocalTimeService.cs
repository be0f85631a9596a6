/*
 * Gives the machine's local clock as an ITimeService through one shared Default instance, which
 * callers outside the class cannot add to.
 */
using System;

namespace Alririo.Reactive
{
  /// <summary>
  /// The machine clock.
  /// </summary>
  [Serializable]
  public sealed class LocalTimeService : ITimeService
  {
    public static readonly ITimeService Default = new LocalTimeService();

    public DateTimeOffset Now => DateTimeOffset.Now;

    public override string ToString() => "LocalTime";

    private LocalTimeService()
    {
    }
  }
}
