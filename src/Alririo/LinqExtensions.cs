using System.Collections.Generic;
using System.Linq;

namespace Alririo
{
  public static class LinqExtensions
  {
    /// <summary>
    /// True when the sequence has no element; a null sequence counts as empty.
    /// </summary>
    public static bool Empty<T>(this IEnumerable<T> self)
    {
      return self == null || !self.Any();
    }

    /// <summary>
    /// The texts that are neither null nor empty.
    /// </summary>
    public static IEnumerable<string> NonNullNorEmpty(this IEnumerable<string> self)
    {
      return self.Where(text => !string.IsNullOrEmpty(text));
    }

    /// <summary>
    /// The elements as "[a, b, c]".
    /// </summary>
    public static string ToStringEx<T>(this IEnumerable<T> self)
    {
      return self == null ? "null" : "[" + string.Join(", ", self.Select(item => item == null ? "null" : item.ToString())) + "]";
    }
  }
}
