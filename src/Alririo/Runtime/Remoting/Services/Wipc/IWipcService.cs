/*
 * Declares a disposable service bound to one window's handle; its generic Send turns a message
 * into an observable of bundles, with an optional timeout.
 */
using System;
using Alririo.Runtime.Remoting.Channels.Wipc;

namespace Alririo.Runtime.Remoting.Services.Wipc
{
    /// <summary>
    /// Talks with one window through window messages.
    /// </summary>
    public interface IWipcService : IDisposable
    {
        IntPtr TargetWindowHandle { get; }

        IObservable<WipcBundle<TIn, TOut>> Send<TIn, TOut>(TIn message, Func<TIn, string> inputSelector, Func<string, TOut> outputSelector, Func<TIn, TOut, bool> bundlePredicate, TimeSpan? timeout = null);
    }
}
