using System;
using System.Collections.Concurrent;

namespace Alririo.Functional
{
  public static class FuncExtensions
  {
    /// <summary>
    /// A function giving the same results as <paramref name="self"/>, computing each argument's
    /// result once and keeping it for as long as the returned function lives. Thread-safe.
    /// </summary>
    public static Func<TArg, TResult> Memoize<TArg, TResult>(this Func<TArg, TResult> self)
    {
      var cache = new ConcurrentDictionary<TArg, Lazy<TResult>>();
      return arg => cache.GetOrAdd(arg, a => new Lazy<TResult>(() => self(a))).Value;
    }
  }
}
