using System;
using System.Collections.Generic;
using System.Linq;

namespace Alririo.Collections
{
  /// <summary>
  /// Values by key held through weak references: a value nobody else holds may be collected and
  /// is then made again by the next <see cref="GetOrAdd"/>. Thread-safe.
  /// </summary>
  public class WeakReferenceDictionary<TKey, TValue> where TValue : class
  {
    /// <summary>
    /// The values still alive.
    /// </summary>
    public IEnumerable<TValue> Values
    {
      get
      {
        lock (entries)
        {
          return entries.Values
            .Select(reference => reference.TryGetTarget(out var value) ? value : null)
            .Where(value => value != null)
            .ToArray();
        }
      }
    }

    public TValue GetOrAdd(TKey key, Func<TKey, TValue> factory)
    {
      lock (entries)
      {
        if (entries.TryGetValue(key, out var reference) && reference.TryGetTarget(out var value))
        {
          return value;
        }
        value = factory(key);
        entries[key] = new WeakReference<TValue>(value);
        RemoveDead();
        return value;
      }
    }

    public void Clear()
    {
      lock (entries)
      {
        entries.Clear();
      }
    }

    private void RemoveDead()
    {
      var dead = entries.Where(entry => !entry.Value.TryGetTarget(out _)).Select(entry => entry.Key).ToArray();
      foreach (var key in dead)
      {
        entries.Remove(key);
      }
    }

    private readonly Dictionary<TKey, WeakReference<TValue>> entries = new Dictionary<TKey, WeakReference<TValue>>();
  }
}
