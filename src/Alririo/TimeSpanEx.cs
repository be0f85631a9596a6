using System;
using System.Diagnostics;
using System.Globalization;

namespace Alririo
{
  /// <summary>
  /// Plain static methods, to be called qualified or through <c>using static Alririo.TimeSpanEx</c>;
  /// <see cref="TimeSpanExtensions"/> offers them as extension methods.
  /// </summary>
  public static class TimeSpanEx
  {
    /// <summary>
    /// While a debugger is attached a timeout is stretched to at least this long, so that
    /// stepping through the code does not make it expire.
    /// </summary>
    public static readonly TimeSpan DebugTimeout = TimeSpan.FromHours(1);

    /// <summary>
    /// The timeout itself, or at least <see cref="DebugTimeout"/> while a debugger is attached.
    /// </summary>
    public static TimeSpan DebugAware(TimeSpan timeout)
    {
      return Debugger.IsAttached && timeout < DebugTimeout ? DebugTimeout : timeout;
    }

    /// <summary>
    /// Formats as [-][d.]hh:mm:ss.fff, e.g. "00:01:05.250" or "2.03:00:00.000".
    /// </summary>
    public static string Format(TimeSpan value)
    {
      var sign = value < TimeSpan.Zero ? "-" : string.Empty;
      var duration = value.Duration();
      var days = duration.Days > 0 ? duration.Days.ToString(CultureInfo.InvariantCulture) + "." : string.Empty;
      return sign + days + duration.ToString(@"hh\:mm\:ss\.fff", CultureInfo.InvariantCulture);
    }
  }
}
