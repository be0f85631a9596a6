using System;

namespace Alririo
{
  /// <summary>
  /// A set of integers (revisions) made of disjoint intervals; int.MinValue and int.MaxValue stand
  /// for an open end.
  /// </summary>
  public interface IRange : IEquatable<IRange>
  {
    /// <summary>
    /// The lowest member (int.MinValue when open below); not meaningful for an empty range.
    /// </summary>
    int Begin { get; }

    bool Contains(int value);

    IRange Intersect(IRange other);

    IRange Subtract(IRange other);
  }
}
