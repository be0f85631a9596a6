using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Alririo.Collections
{
  /// <summary>
  /// Shared values by key, reference counted: each <see cref="GetOrAdd"/> of a key must be
  /// balanced by one <see cref="Release(TKey)"/>; the last release removes the value and disposes
  /// it (when it is <see cref="IDisposable"/>). Thread-safe; the factory runs under the lock, so a
  /// key's value is created only once.
  /// </summary>
  public class Repository<TKey, TValue> : IEnumerable<TValue>, IDisposable
  {
    public Repository()
      : this(null)
    {
    }

    public Repository(IEqualityComparer<TKey> comparer)
    {
      entries = new Dictionary<TKey, Entry>(comparer ?? EqualityComparer<TKey>.Default);
    }

    /// <summary>
    /// The number of keys held.
    /// </summary>
    public int Count
    {
      get
      {
        lock (entries)
        {
          return entries.Count;
        }
      }
    }

    /// <summary>
    /// A snapshot of the values held; disposing it disposes these values.
    /// </summary>
    public ValueCollection<TValue> Values
    {
      get
      {
        lock (entries)
        {
          return new ValueCollection<TValue>(entries.Values.Select(entry => entry.Value).ToArray());
        }
      }
    }

    /// <summary>
    /// The value of the key, made by <paramref name="factory"/> when the key is not held yet.
    /// Either way the reference count of the key goes up by one.
    /// </summary>
    public TValue GetOrAdd(TKey key, Func<TKey, TValue> factory)
    {
      lock (entries)
      {
        if (!entries.TryGetValue(key, out var entry))
        {
          entry = new Entry(factory(key));
          entries.Add(key, entry);
        }
        entry.Count++;
        return entry.Value;
      }
    }

    /// <summary>
    /// The value of the key without counting a reference.
    /// </summary>
    public bool TryGetValue(TKey key, out TValue value)
    {
      lock (entries)
      {
        if (entries.TryGetValue(key, out var entry))
        {
          value = entry.Value;
          return true;
        }
        value = default(TValue);
        return false;
      }
    }

    /// <summary>
    /// Gives back one reference of the key. Returns the value, or the default value when the key
    /// is not held.
    /// </summary>
    public TValue Release(TKey key)
    {
      return Release(key, out _);
    }

    /// <summary>
    /// Like <see cref="Release(TKey)"/>, telling the references left: 0 when this was the last
    /// one (the value is then removed and disposed) or when the key is not held.
    /// </summary>
    public TValue Release(TKey key, out int refCount)
    {
      Entry entry;
      lock (entries)
      {
        if (!entries.TryGetValue(key, out entry))
        {
          refCount = 0;
          return default(TValue);
        }
        refCount = --entry.Count;
        if (refCount > 0)
        {
          return entry.Value;
        }
        entries.Remove(key);
      }
      (entry.Value as IDisposable)?.Dispose();
      return entry.Value;
    }

    /// <summary>
    /// Removes every value and disposes it, whatever its reference count.
    /// </summary>
    public void Dispose()
    {
      ValueCollection<TValue> values;
      lock (entries)
      {
        values = new ValueCollection<TValue>(entries.Values.Select(entry => entry.Value).ToArray());
        entries.Clear();
      }
      values.Dispose();
    }

    public IEnumerator<TValue> GetEnumerator()
    {
      return Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    private sealed class Entry
    {
      public Entry(TValue value)
      {
        Value = value;
      }

      public readonly TValue Value;

      public int Count;
    }

    private readonly Dictionary<TKey, Entry> entries;
  }
}
