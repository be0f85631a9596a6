/*
 * Rx operators that send strings to a window and gather replies. WipcConcat sends the inputs one
 * at a time, and each waits for its matching response. WipcRepeat sends the inputs concurrently
 * and resubscribes when the stream completes. The WipcSend overloads send each string and forward
 * every listener message without matching replies to requests; one of them creates its own
 * listener for each subscription and disposes of it.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Alririo.Runtime.Remoting.Channels.Wipc
{
    public static class WipcChannelMixins
    {
        /// <summary>
        /// Concat subscribes to the next SendUtf8 only after the previous one completes. With
        /// inputs A and B, B is not sent until a reply matching A has arrived.
        /// </summary>
        public static IObservable<WipcBundle<TIn, TOut>> WipcConcat<TIn, TOut>(this IObservable<TIn> self, IntPtr targetWnd, WipcListener responseListener, Func<TIn, string> inputSelector, Func<string, TOut> outputSelector, Func<TIn, TOut, bool> bundlePredicate, TimeSpan? timeout = null) {return self.Select(input => WipcChannel.SendUtf8(input, targetWnd, responseListener, inputSelector, outputSelector, bundlePredicate, timeout)).Concat();}

        /// <summary>
        /// SelectMany runs one SendUtf8 per input at the same time. Repeat resubscribes to the
        /// whole chain, source included, each time it completes.
        /// </summary>
        public static IObservable<WipcBundle<TIn, TOut>> WipcRepeat<TIn, TOut>(this IObservable<TIn> self, IntPtr targetWnd, WipcListener responseListener, Func<TIn, string> inputSelector, Func<string, TOut> outputSelector, Func<TIn, TOut, bool> bundlePredicate, TimeSpan? timeout = null) {return self.SelectMany(input => WipcChannel.SendUtf8(input, targetWnd, responseListener, inputSelector, outputSelector, bundlePredicate, timeout)).Repeat();}

        /// <summary>
        /// Defer builds a new listener for each subscription. listenerFactory runs on the
        /// subscribing thread, while responseScheduler (Immediate when null) decides where the
        /// listener is emitted and so where the inner WipcSend subscribes. Finally disposes the
        /// listener when the sequence ends or is unsubscribed.
        /// </summary>
        public static IObservable<WipcMessage> WipcSend(this IObservable<string> self, IntPtr targetWnd, Func<WipcListener> listenerFactory, IScheduler responseScheduler = null, TimeSpan? timeout = null)
        {responseScheduler = responseScheduler ?? Scheduler.Immediate; return Observable.Defer(() => Observable.Return(listenerFactory(), responseScheduler)).SelectMany(responseListener => self.WipcSend(targetWnd, responseListener, timeout).Finally(responseListener.Dispose));}

        /// <summary>
        /// The listener is subscribed first, so the observer gets every message it raises. Each
        /// source string is sent inline on the source's thread. The source's error or completion
        /// ends the output.
        /// </summary>
        public static IObservable<WipcMessage> WipcSend(this IObservable<string> self, IntPtr targetWnd, WipcListener responseListener, TimeSpan? timeout = null)
        {
            return Observable.Create<WipcMessage>
                              (
                                  observer => new CompositeDisposable
                                              (
                                                  responseListener.Subscribe(observer),
                                                  self
                                                      .Subscribe(message => WipcNative.SendUtf8(
                                                                          targetWnd,
                                                                          responseListener.Handle,
                                                                          message,
                                                                          timeout),
                                                                 observer.OnError,
                                                                 observer.OnCompleted)
                                              )
                              );
        }
    }
}
