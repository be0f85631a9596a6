using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Alririo
{
  public static class ObjectExtensions
  {
    /// <summary>
    /// The hash code, 0 for null.
    /// </summary>
    public static int GetHashCodeEx<T>(this T self)
    {
      return EqualityComparer<T>.Default.GetHashCode(self);
    }

    /// <summary>
    /// The text of a value on one line: line breaks and runs of white space become one space, a
    /// sequence is listed as "[a, b]". A positive <paramref name="maxLength"/> cuts the text to
    /// that length, ending with "...".
    /// </summary>
    public static string ToStringInline(this object self, int maxLength = 0)
    {
      var text = Regex.Replace(ToText(self), @"\s+", " ").Trim();
      if (maxLength > 0 && text.Length > maxLength)
      {
        text = maxLength > 3 ? text.Substring(0, maxLength - 3) + "..." : text.Substring(0, maxLength);
      }
      return text;
    }

    private static string ToText(object value)
    {
      if (value == null)
      {
        return "null";
      }
      if (value is string text)
      {
        return text;
      }
      if (value is IEnumerable items)
      {
        return "[" + string.Join(", ", items.Cast<object>().Select(ToText)) + "]";
      }
      return value.ToString() ?? string.Empty;
    }
  }
}
