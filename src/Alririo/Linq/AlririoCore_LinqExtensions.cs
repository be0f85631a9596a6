using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Alririo.Diagnostics;

namespace Alririo.Linq
{
  public static class AlririoCore_LinqExtensions
  {
    /// <summary>
    /// An array of the elements, allocated at its exact size; the shared empty array when there
    /// is none.
    /// </summary>
    public static T[] ToArraySlim<T>(this IEnumerable<T> self)
    {
      if (self is ICollection<T> collection)
      {
        if (collection.Count == 0)
        {
          return Array.Empty<T>();
        }
        var array = new T[collection.Count];
        collection.CopyTo(array, 0);
        return array;
      }
      var result = self.ToArray();
      return result.Length == 0 ? Array.Empty<T>() : result;
    }

    /// <summary>
    /// A list of the elements, allocated at its exact size when the count is known.
    /// </summary>
    public static List<T> ToListSlim<T>(this IEnumerable<T> self)
    {
      if (self is ICollection<T> collection)
      {
        var list = new List<T>(collection.Count);
        list.AddRange(collection);
        return list;
      }
      return self.ToList();
    }

    public static IEnumerable<T> NonNull<T>(this IEnumerable<T> self) where T : class
    {
      return self.Where(item => item != null);
    }

    /// <summary>
    /// The elements of the inner sequences, one sequence after the other.
    /// </summary>
    public static IEnumerable<T> Flatten<T>(this IEnumerable<IEnumerable<T>> self)
    {
      return self.SelectMany(items => items);
    }

    /// <summary>
    /// The elements, checking the token before each one.
    /// </summary>
    public static IEnumerable<T> ThrowIfCanceled<T>(this IEnumerable<T> self, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();
      foreach (var item in self)
      {
        cancellationToken.ThrowIfCancellationRequested();
        yield return item;
      }
    }

    /// <summary>
    /// True when both sequences hold the same elements as often, in any order.
    /// </summary>
    public static bool SequenceEquivalent<T>(this IEnumerable<T> self, IEnumerable<T> other, IEqualityComparer<T> comparer = null)
    {
      if (ReferenceEquals(self, other))
      {
        return true;
      }
      if (self == null || other == null)
      {
        return false;
      }
      // A lookup counts null like any other element.
      var these = self.ToLookup(item => item, comparer ?? EqualityComparer<T>.Default);
      var those = other.ToLookup(item => item, comparer ?? EqualityComparer<T>.Default);
      return these.Count == those.Count && these.All(group => group.Count() == those[group.Key].Count());
    }

    public static IEnumerable<KeyValuePair<TKey, T>> ToKeyValuePair<T, TKey>(this IEnumerable<T> self, Func<T, TKey> keySelector)
    {
      return self.Select(item => new KeyValuePair<TKey, T>(keySelector(item), item));
    }

    public static IEnumerable<KeyValuePair<TKey, TValue>> ToKeyValuePair<T, TKey, TValue>(this IEnumerable<T> self, Func<T, TKey> keySelector, Func<T, TValue> valueSelector)
    {
      return self.Select(item => new KeyValuePair<TKey, TValue>(keySelector(item), valueSelector(item)));
    }

    /// <summary>
    /// The position of the first element equal to <paramref name="value"/>, -1 when there is none.
    /// </summary>
    public static int IndexOf<T>(this IEnumerable<T> self, T value, IEqualityComparer<T> comparer = null)
    {
      comparer = comparer ?? EqualityComparer<T>.Default;
      var index = 0;
      foreach (var item in self)
      {
        if (comparer.Equals(item, value))
        {
          return index;
        }
        index++;
      }
      return -1;
    }

    public static LinkedList<T> ToLinkedList<T>(this IEnumerable<T> self)
    {
      return new LinkedList<T>(self);
    }

    /// <summary>
    /// The elements followed by the given ones.
    /// </summary>
    public static IEnumerable<T> EndWith<T>(this IEnumerable<T> self, params T[] values)
    {
      return self.Concat(values);
    }

    /// <summary>
    /// The elements without the run of elements at the end that satisfy the predicate.
    /// </summary>
    public static IEnumerable<T> SkipLastWhile<T>(this IEnumerable<T> self, Func<T, bool> predicate)
    {
      var pending = new List<T>();
      foreach (var item in self)
      {
        if (predicate(item))
        {
          pending.Add(item);
          continue;
        }
        foreach (var held in pending)
        {
          yield return held;
        }
        pending.Clear();
        yield return item;
      }
    }

    /// <summary>
    /// The elements whose key is not the key of an element of <paramref name="other"/>.
    /// </summary>
    public static IEnumerable<T> Except<T, TKey>(this IEnumerable<T> self, IEnumerable<T> other, Func<T, TKey> keySelector)
    {
      var keys = new HashSet<TKey>(other.Select(keySelector));
      return self.Where(item => !keys.Contains(keySelector(item)));
    }

    /// <summary>
    /// Traces each element (as <paramref name="selector"/> formats it) under
    /// <paramref name="name"/> when it is enumerated.
    /// </summary>
    public static IEnumerable<T> Trace<T>(this IEnumerable<T> self, string name, Func<T, string> selector = null)
    {
      selector = selector ?? (item => item == null ? "null" : item.ToString());
      foreach (var item in self)
      {
        string text;
        try
        {
          text = selector(item);
        }
        catch (Exception e)
        {
          text = $"<{e.GetType().Name}: {e.Message}>";
        }
        TraceMT.WriteLine($"#### {name}: {text}");
        yield return item;
      }
    }
  }
}
