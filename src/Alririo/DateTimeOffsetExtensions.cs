/*
 * Formats a DateTimeOffset as sortable text with milliseconds and offset.
 */
using System;
using System.Globalization;

namespace Alririo
{
  public static class DateTimeOffsetExtensions
  {
    /// <summary>
    /// E.g. "2024-03-01 14:05:09.123 +01:00".
    /// </summary>
    public static string ToStringFullDateTimeWithMilliseconds(this DateTimeOffset self)
    {
      // Invariant culture keeps separators fixed across thread cultures.
      return self.ToString("yyyy-MM-dd HH:mm:ss.fff zzz", CultureInfo.InvariantCulture);
    }
  }
}
