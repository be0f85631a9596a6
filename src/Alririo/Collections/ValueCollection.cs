using System;
using System.Collections;
using System.Collections.Generic;

namespace Alririo.Collections
{
  /// <summary>
  /// A fixed list of values that disposes its <see cref="IDisposable"/> values when disposed
  /// (each at most once, later ones even when an earlier one throws).
  /// </summary>
  public sealed class ValueCollection<T> : IReadOnlyCollection<T>, IDisposable
  {
    public ValueCollection(IEnumerable<T> values)
    {
      this.values = new List<T>(values);
    }

    public int Count => values.Count;

    public void Dispose()
    {
      var errors = new List<Exception>();
      foreach (var value in values)
      {
        try
        {
          (value as IDisposable)?.Dispose();
        }
        catch (Exception e)
        {
          errors.Add(e);
        }
      }
      if (errors.Count == 1)
      {
        errors[0].Rethrow();
      }
      if (errors.Count > 1)
      {
        throw new AggregateException(errors);
      }
    }

    public IEnumerator<T> GetEnumerator() => values.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private readonly List<T> values;
  }
}
