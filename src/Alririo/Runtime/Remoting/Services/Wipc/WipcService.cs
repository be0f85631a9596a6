/*
 * Pairs one target window handle with one UTF-8 response listener, which is created on a given
 * synchronization context. Send passes the stored handle and listener to WipcChannel.SendUtf8, so
 * each request goes to the same window and its replies come back through that listener. Dispose
 * disposes the listener.
 */
using System;
using System.Reactive.Concurrency;
using System.Threading;
using Alririo.Diagnostics;
using Alririo.Runtime.Remoting.Channels.Wipc;

namespace Alririo.Runtime.Remoting.Services.Wipc
{
    public class WipcService : IWipcService
    {
        public static IWipcService Create(IntPtr targetWindowHandle, SynchronizationContext synchronizationContext)
        {
            // A zero handle yields null, and no listener is created.
            if (targetWindowHandle == IntPtr.Zero)
                return null;

            // The context is chosen in this order: the one passed in, then the calling thread's
            // current one, then a new default one, whose Send runs the delegate inline on the
            // calling thread.
            return new WipcService(targetWindowHandle, synchronizationContext ?? SynchronizationContext.Current ?? new SynchronizationContext());
        }
        
        public IntPtr TargetWindowHandle { get; private set; }

        public WipcListener Listener {get;}

        public IObservable<WipcBundle<TIn, TOut>> Send<TIn, TOut>(TIn message, Func<TIn, string> inputSelector, Func<string, TOut> outputSelector, Func<TIn, TOut, bool> bundlePredicate, TimeSpan? timeout = null)
        {
            return WipcChannel.SendUtf8(message, TargetWindowHandle, Listener, inputSelector, outputSelector, bundlePredicate, timeout);
        }

        public void Dispose()
        {
            TraceMT.WriteLine($">> WipcService[{TargetWindowHandle:X}].Dispose()");
            Listener.Dispose();
            TraceMT.WriteLine($"<< WipcService[{TargetWindowHandle:X}].Dispose()");
        }

        private static WipcListener CreateListener(SynchronizationContext synchronizationContext)
        {
            WipcListener listener = null;
            // Send blocks until the delegate has run on the context, so listener is assigned when
            // this returns.
            synchronizationContext.Send(_ => listener = WipcListener.Utf8(), null);
            return listener;
        }

        private WipcService(IntPtr targetWindowHandle, SynchronizationContext synchronizationContext)
        {
            TargetWindowHandle = targetWindowHandle;
            SynchronizationContext = synchronizationContext;
            Listener = CreateListener(synchronizationContext);
        }

        private SynchronizationContext SynchronizationContext {get;}
    }
}
