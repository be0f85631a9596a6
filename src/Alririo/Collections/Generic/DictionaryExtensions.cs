using System;
using System.Collections.Generic;

namespace Alririo.Collections.Generic
{
  public static class DictionaryExtensions
  {
    /// <summary>
    /// The value of the key, made by <paramref name="factory"/> and added when the key is
    /// missing. Not thread-safe: lock the dictionary around it when it is shared.
    /// </summary>
    public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> self, TKey key, Func<TKey, TValue> factory)
    {
      return self.GetOrAdd(key, factory, out _);
    }

    /// <summary>
    /// Like <see cref="GetOrAdd{TKey,TValue}(IDictionary{TKey,TValue},TKey,Func{TKey,TValue})"/>,
    /// telling whether the value was added.
    /// </summary>
    public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> self, TKey key, Func<TKey, TValue> factory, out bool added)
    {
      if (self.TryGetValue(key, out var value))
      {
        added = false;
        return value;
      }
      value = factory(key);
      self.Add(key, value);
      added = true;
      return value;
    }
  }
}
