using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Alririo
{
    /// <summary>
    /// Observable helpers that the callers reach through the root namespace.
    /// </summary>
    public static class ReactiveMixins
    {
        /// <summary>
        /// Each value becomes <see cref="Unit.Default"/>; error and completion pass unchanged.
        /// </summary>
        public static IObservable<Unit> ToVoid<T>(this IObservable<T> source)
        {
            return source.Select(_ => Unit.Default);
        }

        /// <summary>
        /// Blocks until the sequence ends and returns its last value, or the default value when it
        /// ends without one (unlike Wait, which throws then). An error is rethrown.
        /// </summary>
        public static T WaitEx<T>(this IObservable<T> source)
        {
            return source.LastOrDefaultAsync().Wait();
        }

        /// <summary>
        /// Passes the values on; at the end calls <paramref name="onError"/> with the error, which
        /// is then swallowed (the result completes), or <paramref name="onCompleted"/>.
        /// </summary>
        public static IObservable<T> WhenDone<T>(this IObservable<T> source, Action<Exception> onError, Action onCompleted)
        {
            return source
                .Do(_ => { }, onError, onCompleted)
                .Catch(Observable.Empty<T>());
        }
    }
}
