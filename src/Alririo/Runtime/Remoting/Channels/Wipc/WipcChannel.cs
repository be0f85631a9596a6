/*
 * Runs a request/response exchange over window messages as an Rx sequence. WipcBundle pairs one
 * request with the response that matched it. SendUtf8 returns a cold observable. On each
 * subscription it first listens to the response listener, then sends the request text to the
 * target window on the thread pool, passing the listener's handle with it. The first response that
 * passes the predicate is emitted as a bundle and completes the sequence. A failed send is
 * reported through OnError.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Alririo.Runtime.Remoting.Channels.Wipc
{
    public static class WipcBundle
    {
        /// <summary>
        /// Lets callers build a bundle without writing out the type arguments.
        /// </summary>
        public static WipcBundle<TRequest, TResponse> Create<TRequest, TResponse>(TRequest request, TResponse response) {return new WipcBundle<TRequest, TResponse>(request, response);}
    }

    public class WipcBundle<TRequest, TResponse>
    {
        public WipcBundle(TRequest request, TResponse response)
        {
            Request = request;
            Response = response;
        }

        public TRequest Request { get; }

        public TResponse Response { get; }

        public override string ToString() {return string.Format(@"Request = {0}, Response = {1}", Request, Response);}
    }

    public static class WipcChannel
    {
        /// <summary>
        /// Nothing is sent until the sequence is subscribed, and every subscription sends the
        /// request again.
        /// </summary>
        public static IObservable<WipcBundle<TIn, TOut>> SendUtf8<TIn, TOut>(TIn self, IntPtr targetWnd, WipcListener responseListener, Func<TIn, string> inputSelector, Func<string, TOut> outputSelector, Func<TIn, TOut, bool> bundlePredicate, TimeSpan? timeout = null)
        {
            return Observable.Create<WipcBundle<TIn, TOut>>
                              (
                                  observer =>
                                  {
                                      // Each response's text goes through outputSelector. Outputs
                                      // for which bundlePredicate(self, output) is false are
                                      // dropped, so replies that do not belong to this request are
                                      // skipped.
                                      var response = responseListener.Select(wipcResponseMessage => outputSelector(wipcResponseMessage.Data))
                                                                     .Where(output => bundlePredicate(self, output))
                                                                     .Select(output => WipcBundle.Create(self, output));

                                      // The send runs on a thread pool task, so a blocking send
                                      // does not hold up the subscribing thread.
                                      var success = Observable.FromAsync<IntPtr>
                                                               (
                                                                   ct => Task.Run(() => WipcNative.SendUtf8(targetWnd, responseListener.Handle, inputSelector(self), timeout), ct)
                                                               );
                                      return new CompositeDisposable
                                             (
                                                 response.Take(1).Subscribe(observer),
                                                 success.Subscribe(Actions.Nop, observer.OnError)
                                             );
                                  }
                              );
        }
    }
}
