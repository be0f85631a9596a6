using System;
using System.Reactive.Linq;
using Alririo.Runtime.Remoting.Channels.Wipc;
using Alririo.Runtime.Remoting.Services.Wipc;

namespace Alririo
{
  /// <summary>
  /// Sends a stream of messages through a Wipc service, each message paired with its reply.
  /// </summary>
  public static class WipcServiceExtensions
  {
    /// <summary>
    /// One message after the other: the next is sent once the previous one got its reply.
    /// </summary>
    public static IObservable<WipcBundle<TIn, TOut>> Concat<TIn, TOut>(
      this IWipcService self,
      IObservable<TIn> messages,
      Func<TIn, string> inputSelector,
      Func<string, TOut> outputSelector,
      Func<TIn, TOut, bool> bundlePredicate,
      TimeSpan? timeout = null)
    {
      return messages
        .Select(message => self.Send(message, inputSelector, outputSelector, bundlePredicate, timeout))
        .Concat();
    }

    /// <summary>
    /// Each message sent as it comes, and the whole stream subscribed again when it ends.
    /// </summary>
    public static IObservable<WipcBundle<TIn, TOut>> Repeat<TIn, TOut>(
      this IWipcService self,
      IObservable<TIn> messages,
      Func<TIn, string> inputSelector,
      Func<string, TOut> outputSelector,
      Func<TIn, TOut, bool> bundlePredicate,
      TimeSpan? timeout = null)
    {
      return messages
        .SelectMany(message => self.Send(message, inputSelector, outputSelector, bundlePredicate, timeout))
        .Repeat();
    }
  }
}
