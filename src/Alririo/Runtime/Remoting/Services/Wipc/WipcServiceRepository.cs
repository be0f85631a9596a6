/*
 * A MEF-exported repository that hands out one WipcService per target window handle, created
 * through Repository GetOrAdd and released through Release. All instances share one static STA
 * thread that runs a Windows Forms message loop. The first Get that needs a service starts the
 * loop, and its WindowsFormsSynchronizationContext is where the services' listeners are created. A
 * static reference count stops the loop when the last repository is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows.Forms;
using Alririo.Collections;
using Alririo.Diagnostics;

namespace Alririo.Runtime.Remoting.Services.Wipc
{
    [Export(typeof(IWipcServiceRepository))]
    public class WipcServiceRepository : IWipcServiceRepository
    {
        /// <summary>
        /// Serializes starting and stopping the message pump across all instances.
        /// </summary>
        private static object gate = new object();
        /// <summary>
        /// Counts live repositories: incremented in the constructor and decremented in Dispose.
        /// </summary>
        private static int refCount;
        /// <summary>
        /// Shared by all instances. It is null until the pump thread publishes its context and is
        /// null again after the pump is stopped.
        /// </summary>
        private static SynchronizationContext synchronizationContext;
        private readonly Repository<IntPtr, IWipcService> repo = new Repository<IntPtr, IWipcService>();

        public WipcServiceRepository()
        {
            Interlocked.Increment(ref refCount);
        }

        public IWipcService Get(IntPtr targetWindowHandle)
        {
            if (targetWindowHandle == IntPtr.Zero)
                return null;

            // The factory runs only for a handle that has no service stored yet; a zero handle
            // returns null before the repository is touched.
            return repo.GetOrAdd(targetWindowHandle, hwnd => WipcService.Create(hwnd, EnsureSynchronizationContext()));
        }

        public void Release(IWipcService service)
        {
            if (service != null)
                repo.Release(service.TargetWindowHandle);
        }

        public void Dispose()
        {
            TraceMT.WriteLine(">> WipcServiceRepository.Dispose()");

            repo.Values.Dispose();
            // Only the last repository to be disposed stops the pump. With two instances, the
            // first Dispose leaves the count at 1 and the loop running; the second brings it to 0.
            if (Interlocked.Decrement(ref refCount) == 0)
                StopMessagePump();

            TraceMT.WriteLine(">> WipcServiceRepository.Dispose()");
        }

        public IEnumerator<IWipcService> GetEnumerator() {return repo.GetEnumerator();}

        IEnumerator IEnumerable.GetEnumerator() {return GetEnumerator();}

        private static SynchronizationContext EnsureSynchronizationContext()
        {
            // Double-checked: once the context is set, the lock is skipped. Inside the lock, the
            // second check keeps two racing callers from starting two pumps.
            if (synchronizationContext == null)
                lock (gate)
                    if (synchronizationContext == null)
                        StartMessagePump();

            return synchronizationContext;
        }

        private static void StartMessagePump()
        {
            using (var synchronisationContextCreated = new ManualResetEvent(false))
            {
                // An STA thread named "WIPC" owns the message loop.
                var thread = new Thread(() => PumpMessages(synchronisationContextCreated)) {Name = "WIPC"};
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // Waits until PumpMessages has stored the context, so EnsureSynchronizationContext
                // returns a non-null value.
                synchronisationContextCreated.WaitOne();
            }
        }

        private static void StopMessagePump()
        {
            lock (gate)
            {
                if (synchronizationContext != null)
                {
                    // Application.Exit runs on the pump thread, which ends its Application.Run.
                    // Clearing the field lets a later Get start a fresh pump.
                    synchronizationContext.Send(_ => Application.Exit(), null);
                    synchronizationContext = null;
                }
            }
        }

        private static void PumpMessages(ManualResetEvent synchronisationContextCreated)
        {
            var context = new WindowsFormsSynchronizationContext();
            // The static field is assigned before the event is set, which is the order that
            // StartMessagePump's wait relies on.
            synchronizationContext = context;
            SynchronizationContext.SetSynchronizationContext(context);

            synchronisationContextCreated.Set();
            // Without a form, this loop runs until Application.Exit is called from
            // StopMessagePump.
            Application.Run();
        }
    }
}
