/*
 * An immutable set of integers stored as two parallel arrays, lows and highs, of closed intervals.
 * Every instance built from more than one interval goes through Normalize, which sorts the
 * intervals and merges those that overlap or touch. Because of that single normal form, Equals and
 * GetHashCode can compare the arrays directly. Subtract is built from Complement and Intersect.
 * The text form written by ToString shows each upper bound as one past the interval's high, and
 * TryParse reads it back the same way. Only Range instances are accepted as the other range,
 * because Of throws for any other IRange.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Alririo
{
  /// <summary>
  /// An immutable set of integers kept as sorted, disjoint, non-adjacent closed intervals.
  /// Text form (TryParse/ToString): "*" = everything, "n" = one value, "a.." = from a on, "..b" = below b,
  /// "a..b" = from a to below b (b excluded), several parts joined by ",", "()" = empty.
  /// </summary>
  public sealed class Range : IRange
  {
    /// <summary>Every integer; also the wildcard revision of an untagged entry.</summary>
    public static readonly IRange Infinity = new Range(new[] { int.MinValue }, new[] { int.MaxValue });

    public static readonly IRange Empty = new Range(new int[0], new int[0]);

    readonly int[] lows;
    readonly int[] highs;

    Range(int[] lows, int[] highs)
    {
      this.lows = lows;
      this.highs = highs;
    }

    /// <summary>The closed interval [from, to]; empty when to &lt; from.</summary>
    public static IRange Create(int from, int to)
    {
      // A single interval with from <= to is already in normal form, so it skips Normalize.
      return (to < from) ? Empty : new Range(new[] { from }, new[] { to });
    }

    /// <summary>The single value.</summary>
    public static IRange Create(int value)
    {
      return Create(value, value);
    }

    /// <summary>The union of the given ranges (null entries are skipped).</summary>
    public static IRange Create(IEnumerable<IRange> ranges)
    {
      // Overlapping and touching parts merge into one interval. For example, "1..3,3..5" parses to
      // [1,2] and [3,4], which become [1,4] and print as "1..5".
      return Normalize(ranges.Where(r => r != null).SelectMany(r => Of(r).Intervals()));
    }

    public static bool IsWildcard(IRange range)
    {
      // Null counts as the wildcard. Because of the normal form, any union that covers every
      // integer also equals Infinity.
      return range == null || Infinity.Equals(range);
    }

    public static bool IsEmpty(IRange range)
    {
      return range == null || Of(range).lows.Length == 0;
    }

    /// <summary>True when the range holds exactly one value.</summary>
    public static bool IsDegenerated(IRange range)
    {
      // Unlike IsWildcard and IsEmpty, a null range throws here, through Of.
      var r = Of(range);
      return r.lows.Length == 1 && r.lows[0] == r.highs[0];
    }

    public static string ToStringSafe(IRange range)
    {
      return range == null ? "null" : range.ToString();
    }

    /// <summary>
    /// Reads the text form; "" and "*" give Infinity.
    /// </summary>
    public static bool TryParse(string text, out IRange range)
    {
      range = null;
      if (text == null)
      {
        return false;
      }
      text = text.Trim();
      // Text made only of white space also gives Infinity.
      if (text.Length == 0 || text == "*")
      {
        range = Infinity;
        return true;
      }
      if (text == "()")
      {
        range = Empty;
        return true;
      }

      var parts = new List<IRange>();
      // An empty part, as in "1,,2", fails to parse the whole text and leaves range null.
      foreach (var part in text.Split(','))
      {
        IRange r;
        if (!TryParsePart(part.Trim(), out r))
        {
          return false;
        }
        parts.Add(r);
      }
      range = Create(parts);
      return true;
    }

    static bool TryParsePart(string part, out IRange range)
    {
      range = null;
      var dots = part.IndexOf("..", StringComparison.Ordinal);
      if (dots < 0)
      {
        int value;
        if (!TryParseInt(part, out value))
        {
          return false;
        }
        range = Create(value);
        return true;
      }

      var left = part.Substring(0, dots).Trim();
      var right = part.Substring(dots + 2).Trim();
      // An empty left side means "from int.MinValue", so "..4" becomes [int.MinValue, 3].
      int from = int.MinValue, below = 0;
      if (left.Length > 0 && !TryParseInt(left, out from))
      {
        return false;
      }
      if (right.Length == 0)
      {
        // "a.." runs through int.MaxValue. By contrast, "5..5" becomes Create(5, 4) and so is
        // Empty.
        range = Create(from, int.MaxValue);
        return true;
      }
      if (!TryParseInt(right, out below))
      {
        return false;
      }
      // The upper bound is excluded: "..4" holds 3 and below, "4..5" holds 4 only.
      range = (below == int.MinValue) ? Empty : Create(from, below - 1);
      return true;
    }

    static bool TryParseInt(string text, out int value)
    {
      // Only a leading sign is allowed: no inner white space and no group separators, and digits
      // are read the same way on every culture.
      return int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
    }

    static Range Of(IRange range)
    {
      if (range == null)
      {
        throw new ArgumentNullException("range");
      }
      var r = range as Range;
      if (r == null)
      {
        throw new ArgumentException("Unsupported range implementation " + range.GetType().FullName, "range");
      }
      return r;
    }

    IEnumerable<KeyValuePair<int, int>> Intervals()
    {
      for (int i = 0; i < lows.Length; i++)
      {
        yield return new KeyValuePair<int, int>(lows[i], highs[i]);
      }
    }

    static Range Normalize(IEnumerable<KeyValuePair<int, int>> intervals)
    {
      // Reversed intervals are dropped before sorting. The long arithmetic keeps highs[n - 1] + 1
      // from overflowing at int.MaxValue. For example, [1,3], [4,6], [8,9] give [1,6], [8,9].
      var sorted = intervals.Where(x => x.Key <= x.Value).OrderBy(x => x.Key).ToList();
      var lows = new List<int>();
      var highs = new List<int>();
      foreach (var x in sorted)
      {
        var n = lows.Count;
        if (n > 0 && (long)x.Key <= (long)highs[n - 1] + 1)
        {
          highs[n - 1] = Math.Max(highs[n - 1], x.Value);
        }
        else
        {
          lows.Add(x.Key);
          highs.Add(x.Value);
        }
      }
      return new Range(lows.ToArray(), highs.ToArray());
    }

    /// <summary>
    /// An empty range also reports 0, so Begin alone cannot tell it apart from a range starting at
    /// 0.
    /// </summary>
    public int Begin { get { return lows.Length == 0 ? 0 : lows[0]; } }

    public bool Contains(int value)
    {
      // The intervals are sorted, so the scan stops at the first interval that starts above the
      // value.
      for (int i = 0; i < lows.Length; i++)
      {
        if (value < lows[i])
        {
          return false;
        }
        if (value <= highs[i])
        {
          return true;
        }
      }
      return false;
    }

    public IRange Intersect(IRange other)
    {
      var o = Of(other);
      var result = new List<KeyValuePair<int, int>>();
      int i = 0, j = 0;
      // A two-pointer walk advances whichever interval ends first. For example, [1,5] against
      // [3,4],[5,9] adds [3,4], moves to [5,9], then adds [5,5] and ends.
      while (i < lows.Length && j < o.lows.Length)
      {
        var lo = Math.Max(lows[i], o.lows[j]);
        var hi = Math.Min(highs[i], o.highs[j]);
        if (lo <= hi)
        {
          result.Add(new KeyValuePair<int, int>(lo, hi));
        }
        if (highs[i] < o.highs[j])
        {
          i++;
        }
        else
        {
          j++;
        }
      }
      // This joins pieces that touch, such as [3,4] and [5,5], into [3,5].
      return Normalize(result);
    }

    public IRange Subtract(IRange other)
    {
      return Intersect(Of(other).Complement());
    }

    Range Complement()
    {
      var result = new List<KeyValuePair<int, int>>();
      // next is a long so that highs[i] + 1 cannot overflow when the high is int.MaxValue. For
      // example, the complement of [1,3] is [int.MinValue, 0] and [4, int.MaxValue].
      long next = int.MinValue;
      for (int i = 0; i < lows.Length; i++)
      {
        if (lows[i] > next)
        {
          result.Add(new KeyValuePair<int, int>((int)next, lows[i] - 1));
        }
        next = (long)highs[i] + 1;
      }
      // next is past int.MaxValue only when the last interval ends at int.MaxValue, and then there
      // is no tail to add.
      if (next <= int.MaxValue)
      {
        result.Add(new KeyValuePair<int, int>((int)next, int.MaxValue));
      }
      return Normalize(result);
    }

    public bool Equals(IRange other)
    {
      var o = other as Range;
      // Comparing the arrays is enough because both sides are in normal form.
      return o != null && lows.SequenceEqual(o.lows) && highs.SequenceEqual(o.highs);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as IRange);
    }

    public override int GetHashCode()
    {
      int hash = 17;
      for (int i = 0; i < lows.Length; i++)
      {
        hash = hash * 31 + lows[i];
        hash = hash * 31 + highs[i];
      }
      return hash;
    }

    public override string ToString()
    {
      if (lows.Length == 0)
      {
        return "()";
      }
      // Infinity prints as "*"; any other range is written out interval by interval.
      if (IsWildcard(this))
      {
        return "*";
      }
      return string.Join(",", Intervals().Select(x => FormatInterval(x.Key, x.Value)));
    }

    static string FormatInterval(int lo, int hi)
    {
      if (lo == hi)
      {
        return lo.ToString(CultureInfo.InvariantCulture);
      }
      var left = (lo == int.MinValue) ? "" : lo.ToString(CultureInfo.InvariantCulture);
      // The high is printed one past its value, so [4,6] gives "4..7" and [4,4] gives "4". The
      // long keeps hi + 1 from overflowing.
      var right = (hi == int.MaxValue) ? "" : ((long)hi + 1).ToString(CultureInfo.InvariantCulture);
      return left + ".." + right;
    }
  }
}
