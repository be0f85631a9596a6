using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Alririo.Diagnostics
{
  /// <summary>
  /// Pass-through operators that write what flows through an observable to the trace.
  /// </summary>
  public static class ObservableTraceExtensions
  {
    /// <summary>
    /// Traces the values (as <paramref name="selector"/> formats them, else their text), the
    /// error and the completion of each subscription under <paramref name="name"/>.
    /// </summary>
    public static IObservable<T> Trace<T>(this IObservable<T> source, string name, Func<T, string> selector = null)
    {
      return source.TraceO(name, false, selector);
    }

    /// <summary>
    /// Like <see cref="Trace{T}"/>; <paramref name="detailed"/> also traces each subscription and
    /// its disposal.
    /// </summary>
    public static IObservable<T> TraceO<T>(this IObservable<T> source, string name, bool detailed, Func<T, string> selector = null)
    {
      selector = selector ?? (value => value == null ? "null" : value.ToString());
      return Observable.Create<T>
      (
        observer =>
        {
          if (detailed)
          {
            TraceMT.WriteLine($"#### {name}.Subscribe()");
          }
          var subscription = source.Subscribe
          (
            value =>
            {
              TraceMT.WriteLine($"#### {name}.OnNext({Format(selector, value)})");
              observer.OnNext(value);
            },
            error =>
            {
              TraceMT.WriteLine($"#### {name}.OnError({error.FormatMessageTree()})");
              observer.OnError(error);
            },
            () =>
            {
              TraceMT.WriteLine($"#### {name}.OnCompleted()");
              observer.OnCompleted();
            }
          );
          return Disposable.Create
          (
            () =>
            {
              subscription.Dispose();
              if (detailed)
              {
                TraceMT.WriteLine($"#### {name}.Dispose()");
              }
            }
          );
        }
      );
    }

    /// <summary>
    /// <see cref="Trace{T}"/> under the name "owner.name" when <paramref name="enabled"/>; the
    /// source itself otherwise.
    /// </summary>
    public static IObservable<T> TraceX<T>(this IObservable<T> source, string owner, string name, bool enabled)
    {
      return enabled ? source.Trace(owner + "." + name) : source;
    }

    /// <summary>
    /// Hooks for a debugger: every notification, subscription and disposal passes through the
    /// matching function, whose result is used instead (identity functions leave the stream as it
    /// is and give a place for a breakpoint).
    /// </summary>
    public static IObservable<T> Debug<T>
    (
      this IObservable<T> source,
      Func<T, T> onNext = null,
      Func<Exception, Exception> onError = null,
      Func<Unit, Unit> onCompleted = null,
      Func<IObserver<T>, IObserver<T>> onSubscribe = null,
      Func<IDisposable, IDisposable> onUnsubscribe = null
    )
    {
      onNext = onNext ?? (value => value);
      onError = onError ?? (error => error);
      onCompleted = onCompleted ?? (unit => unit);
      onSubscribe = onSubscribe ?? (o => o);
      onUnsubscribe = onUnsubscribe ?? (d => d);
      return Observable.Create<T>
      (
        o =>
        {
          var observer = onSubscribe(o);
          var subscription = source.Subscribe
          (
            value => observer.OnNext(onNext(value)),
            error => observer.OnError(onError(error)),
            () =>
            {
              onCompleted(Unit.Default);
              observer.OnCompleted();
            }
          );
          return Disposable.Create(() => onUnsubscribe(subscription).Dispose());
        }
      );
    }

    private static string Format<T>(Func<T, string> selector, T value)
    {
      try
      {
        return selector(value);
      }
      catch (Exception e)
      {
        return $"<{e.GetType().Name}: {e.Message}>";
      }
    }
  }
}
