using System;
using System.Collections.Generic;

namespace Alririo.Collections
{
  /// <summary>
  /// Equality comparers made from functions.
  /// </summary>
  public static class AnonymousEqualityComparer
  {
    /// <summary>
    /// Compares the values by the key that <paramref name="keySelector"/> gives (null values are
    /// equal to each other only).
    /// </summary>
    public static IEqualityComparer<T> Create<T, TKey>(Func<T, TKey> keySelector, IEqualityComparer<TKey> keyComparer = null)
    {
      keyComparer = keyComparer ?? EqualityComparer<TKey>.Default;
      return Create<T>
      (
        (x, y) => x == null || y == null ? x == null && y == null : keyComparer.Equals(keySelector(x), keySelector(y)),
        x => x == null ? 0 : keyComparer.GetHashCode(keySelector(x))
      );
    }

    public static IEqualityComparer<T> Create<T>(Func<T, T, bool> equals, Func<T, int> getHashCode)
    {
      return new Comparer<T>(equals, getHashCode);
    }

    private sealed class Comparer<T> : IEqualityComparer<T>
    {
      public Comparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
      {
        this.equals = equals;
        this.getHashCode = getHashCode;
      }

      public bool Equals(T x, T y) => equals(x, y);

      public int GetHashCode(T obj) => getHashCode(obj);

      private readonly Func<T, T, bool> equals;
      private readonly Func<T, int> getHashCode;
    }
  }
}
