using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Alririo
{
  /// <summary>
  /// File-name style wildcards: '*' stands for any run of characters, '?' for one character.
  /// </summary>
  public static class WildcardExtensions
  {
    public static readonly char[] Wildcards = { '*', '?' };

    /// <summary>
    /// The position of the first wildcard in the text, or -1 when there is none.
    /// </summary>
    public static int IndexOfAnyWildcard(this string text)
    {
      return text == null ? -1 : text.IndexOfAny(Wildcards);
    }

    public static bool ContainsWildcards(this string text)
    {
      return text.IndexOfAnyWildcard() >= 0;
    }

    /// <summary>
    /// Turns a wildcard pattern into a regular expression. Unless <paramref name="isWildcard"/>
    /// is set, '*' and '?' are taken literally. An anchored expression must match the whole
    /// text.
    /// </summary>
    public static string Wildcard2RegexPattern(this string wildcardPattern, bool anchored, bool isWildcard)
    {
      var pattern = Regex.Escape(wildcardPattern ?? string.Empty);
      if (isWildcard)
      {
        pattern = pattern.Replace(@"\*", ".*").Replace(@"\?", ".");
      }
      return anchored ? "^" + pattern + "$" : pattern;
    }

    /// <summary>
    /// The candidates that the regular expression matches, ignoring case, in their order.
    /// </summary>
    public static IEnumerable<string> BestMatches(this IEnumerable<string> candidates, string regexPattern)
    {
      var regex = new Regex(regexPattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
      return candidates
        .Where(candidate => candidate != null && regex.IsMatch(candidate))
        .ToArray();
    }
  }
}
