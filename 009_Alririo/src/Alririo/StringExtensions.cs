using System.Globalization;

namespace Alririo
{
  public static class StringExtensions
  {
    /// <summary>
    /// <see cref="string.Format(System.IFormatProvider, string, object[])"/> with the invariant
    /// culture, written on the format: <c>"{0}.Ping".FormatUsing(self)</c>.
    /// </summary>
    public static string FormatUsing(this string format, params object[] args)
    {
      return string.Format(CultureInfo.InvariantCulture, format, args ?? new object[] { null });
    }

    /// <summary>
    /// "012" gives "12"; a string of zeros keeps one: "000" gives "0".
    /// </summary>
    public static string TrimLeadingZeros(this string self)
    {
      var trimmed = self.TrimStart('0');
      return trimmed.Length == 0 && self.Length != 0 ? "0" : trimmed;
    }
  }
}
