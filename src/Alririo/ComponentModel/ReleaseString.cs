/*
 * Pairs a string with the revision range it applies to, and reduces a set of such pairs into one
 * range per entry. Reduce first gathers two ranges over the whole input. The specified range comes
 * from every entry whose revision is not a wildcard. The exclusive range comes from every entry
 * marked exclusive, plus a caller-given global range. It then drops the exclusive entries and
 * groups the rest by value. Each remaining entry keeps its own range, or for a wildcard takes
 * Range.Infinity minus the specified range, and the exclusive range is subtracted from either. The
 * shorter overloads only hide out values, and they default the global range to Range.Empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;

namespace Alririo.ComponentModel
{
  public struct RString : IEquatable<RString>
  {
    public readonly IRange Revision;
    public readonly string Value;

    /// <summary>
    /// A default RString has a null Value, so it converts to a null string.
    /// </summary>
    public static implicit operator string(RString source)
    {
      return source.Value;
    }

    public static RString DefaultFor<TEnum>()
    {
      // Names the enum type itself, valid over every revision.
      return new RString(Range.Infinity, typeof(TEnum).FullName);
    }

    public static RString DefaultFor<TEnum>(TEnum value)
    {
      // Keys by the enum member's name as given by ToString.
      return new RString(Range.Infinity, value.ToString());
    }

    public RString(IRange revision, string value)
    {
      Revision = revision;
      Value = value;
    }

    /// <summary>
    /// True for default(RString), where both fields are null.
    /// </summary>
    public bool IsNull { get { return Revision == null && Value == null; } }
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    public bool IsExclusive { get { return 0 == string.Compare("(-)", Value, StringComparison.Ordinal); } }
    
    public bool Match(int revision)
    {
      // Revision must be non-null; on a default RString this call throws NullReferenceException.
      return Revision.Contains(revision);
    }

    public bool Match(IRange revision)
    {
      return !Range.IsEmpty(Revision.Intersect(revision));
    }
    
    public override string ToString()
    {
      return string.Format("{0} : \"{1}\"", Range.ToStringSafe(Revision), Value);
    }

    public override int GetHashCode()
    {
      if (Revision != null)
      {
        // Value must be non-null here, while Revision is optional and only mixed in when present.
        return Value.GetHashCode() ^ Revision.GetHashCode();
      }

      return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      return (obj is RString) && Equals((RString)obj);
    }

    public bool Equals(RString other)
    {
      // Values compare ordinally, and revisions compare by IRange's own Equals.
      return string.Equals(Value, other.Value) && Equals(Revision, other.Revision);
    }
  }

  public static class RStringExtensions
  {
    /// <summary>
    /// Shared result for empty input, so no array is allocated each time.
    /// </summary>
    static readonly RString[] EmptyStrings = new RString[0];
    
    public static RString[] Reduce(this IEnumerable<RString> source)
    {
      IRange specifiedRange, exclusiveRange;
      return Reduce(source, out specifiedRange, out exclusiveRange);
    }

    public static RString[] Reduce(this IEnumerable<RString> source, out IRange exclusiveRange)
    {
      IRange specifiedRange;
      return Reduce(source, out specifiedRange, out exclusiveRange);
    }

    public static RString[] Reduce(this IEnumerable<RString> source, out IRange specifiedRange, out IRange exclusiveRange)
    {
      return Reduce(source, Range.Empty, out specifiedRange, out exclusiveRange);
    }

    public static RString[] Reduce(this IEnumerable<RString> source, IRange globalExclusiveRange)
    {
      IRange specifiedRange, exclusiveRange;
      return Reduce(source, globalExclusiveRange, out specifiedRange, out exclusiveRange);
    }

    public static RString[] Reduce(this IEnumerable<RString> source, IRange globalExclusiveRange, out IRange specifiedRange, out IRange exclusiveRange)
    {
      // The source is enumerated several times (here, for both ranges and for grouping), so it
      // must yield the same items on every pass.
      if (source.Any())
      {
        // Copied into a local because C# does not allow out parameters inside lambdas. Exclusive
        // entries with a non-wildcard revision also land in this range.
        IRange specifiedRange_ =
          specifiedRange = Range.Create(source
            .Where(x => !Range.IsWildcard(x.Revision))
            .Select(item => item.Revision));

        IRange exclusiveRange_ =
          exclusiveRange = Range.Create(
            source
              .Where(x => x.IsExclusive).Select(x => x.Revision)
              .Concat(EnumerableEx.Return(globalExclusiveRange)));

        // Example: entries ("x", r1), ("y", wildcard) and ("(-)", r2) give specified = Create(r1,
        // r2) and exclusive = Create(r2, global). "x" becomes r1 minus exclusive, and "y" becomes
        // Infinity minus specified minus exclusive.
        return source
          .Where(x => !x.IsExclusive)
          .GroupBy(s => s.Value)
          .SelectMany(g => Reduce(g, specifiedRange_, exclusiveRange_))
          .ToArray();
      }

      // Empty input sets both out ranges to Range.Empty.
      specifiedRange = Range.Empty;
      exclusiveRange = Range.Empty;
      return EmptyStrings;
    }
    
    /// <summary>
    /// Yields one result per input entry, so entries sharing a value stay separate and are not
    /// merged.
    /// </summary>
    static IEnumerable<RString> Reduce(this IGrouping<string, RString> grouping, IRange specifiedRange, IRange exclusiveRange)
    {
      foreach (var rs in grouping)
      {
        var range = (Range.IsWildcard(rs.Revision)) ? (Range.Infinity.Subtract(specifiedRange)) : rs.Revision;
        yield return new RString(range.Subtract(exclusiveRange), grouping.Key);
      }
    }
  }
}
