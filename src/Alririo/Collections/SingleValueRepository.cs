using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Alririo.Collections
{
  /// <summary>
  /// One shared value, reference counted like <see cref="Repository{TKey,TValue}"/>: the first
  /// <see cref="GetOrAdd"/> creates it, the release that balances the last one disposes it.
  /// </summary>
  public class SingleValueRepository<T> : IEnumerable<T>, IDisposable
  {
    public T GetOrAdd(Func<T> factory)
    {
      return repository.GetOrAdd(Key, _ => factory());
    }

    /// <summary>
    /// Gives back one reference of <paramref name="value"/>; a value that is not the held one is
    /// ignored.
    /// </summary>
    public void Release(T value)
    {
      if (repository.TryGetValue(Key, out var held) && EqualityComparer<T>.Default.Equals(held, value))
      {
        repository.Release(Key);
      }
    }

    public void Dispose()
    {
      repository.Dispose();
    }

    public IEnumerator<T> GetEnumerator()
    {
      return repository.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    private const int Key = 0;

    private readonly Repository<int, T> repository = new Repository<int, T>();
  }
}
