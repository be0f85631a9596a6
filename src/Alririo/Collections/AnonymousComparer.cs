using System;
using System.Collections.Generic;

namespace Alririo.Collections
{
  /// <summary>
  /// Comparers made from functions.
  /// </summary>
  public static class AnonymousComparer
  {
    /// <summary>
    /// Orders the values by the key that <paramref name="keySelector"/> gives.
    /// </summary>
    public static IComparer<T> Create<T, TKey>(Func<T, TKey> keySelector, IComparer<TKey> keyComparer = null)
    {
      keyComparer = keyComparer ?? Comparer<TKey>.Default;
      return Comparer<T>.Create((x, y) => keyComparer.Compare(keySelector(x), keySelector(y)));
    }
  }
}
