using System;

namespace Alririo
{
  /// <summary>
  /// <see cref="TimeSpanEx"/> as extension methods.
  /// </summary>
  public static class TimeSpanExtensions
  {
    /// <summary>
    /// See <see cref="TimeSpanEx.DebugAware"/>.
    /// </summary>
    public static TimeSpan DebugAware(this TimeSpan timeout)
    {
      return TimeSpanEx.DebugAware(timeout);
    }

    /// <summary>
    /// See <see cref="TimeSpanEx.Format"/>.
    /// </summary>
    public static string Format(this TimeSpan value)
    {
      return TimeSpanEx.Format(value);
    }
  }
}
