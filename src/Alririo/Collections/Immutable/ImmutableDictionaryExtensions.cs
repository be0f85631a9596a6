using System.Collections.Immutable;

namespace Alririo.Collections.Immutable
{
  public static class ImmutableDictionaryExtensions
  {
    /// <summary>
    /// The dictionary with the key set to the value, replacing a value it had.
    /// </summary>
    public static ImmutableDictionary<TKey, TValue> SetOrAdd<TKey, TValue>(this ImmutableDictionary<TKey, TValue> self, TKey key, TValue value)
    {
      return self.SetItem(key, value);
    }
  }
}
