/*
 * Publishes a server object or gets a client proxy over a ChannelFactory's channels, and signals
 * across processes through a named ready event, ModuleFullName + ".Ready". Publish creates the
 * server channel, marshals the object at ModuleUri, then sets the event. Consume creates a client
 * channel, waits for the event, then activates a proxy at Url. Dispose runs the deferred teardown
 * steps, then disposes the factory.
 */
using System;
using System.Reactive.Disposables;
using System.Runtime.Remoting;
using System.Threading;
using Alririo.Diagnostics;
using Alririo.Runtime.Remoting.Channels;

namespace Alririo.Runtime.Remoting
{
    public class ServerProxyBinder : IDisposable
    {
        private readonly ChannelFactory channelFactory;
        /// <summary>
        /// Collects the teardown steps: the ready event, the Publish cleanup and the factory.
        /// </summary>
        private readonly CompositeDisposable disposable = new CompositeDisposable();


        public ServerProxyBinder(ChannelFactory channelFactory)
        {
            this.channelFactory = channelFactory;
        }

        public string ModuleFullName => channelFactory.ModuleFullName;

        public string ModuleUri => channelFactory.ModuleUri;

        public string Url => channelFactory.Url;

        public void Dispose()
        {
            if (disposable.IsDisposed)
                return;

            // The factory is also in the composite after Publish or Consume. The direct call below
            // then returns early, because ChannelFactory.Dispose runs only once.
            disposable.Dispose();
            channelFactory.Dispose();
        }

        public void Publish<T>(T serverObject) where T : MarshalByRefObject
        {
            TraceMT.WriteLine($">>>> ServerProxyBinder[{this}].Publish");
            try
            {
                channelFactory.CreateServerChannel();

                // The object is registered under ModuleUri, for example "Core" for IPC or
                // ServiceFullName for TCP, which is the path that clients' Url ends with.
                var objRef = RemotingServices.Marshal(serverObject, ModuleUri, typeof(T));

                // The event is set only after the object is marshaled, so a client woken by it
                // finds the object reachable.
                var ready = NotifyServerReady();
                DeferDispose(Disposable.Create(() =>
                {
                    TraceMT.WriteLine($"#### ServerProxyBinder[{this}].ClearServerReadyEvent()");
                    // The event handle stays open for the binder's lifetime and is released on
                    // Dispose.
                    ready.Dispose();
                }));
                DeferDispose(Disposable.Create(() =>
                {
                    TraceMT.WriteLine($"#### RemotingServices.Unmarshal({objRef})");
                    RemotingServices.Unmarshal(objRef);
                }));

                // Putting the factory in the composite makes its channels unregister when the
                // binder is disposed.
                DeferDispose(channelFactory);
            }
            finally { TraceMT.WriteLine($"<<<< ServerProxyBinder[{this}].Publish"); }
        }

        public T Consume<T>() where T : IRemoteObject
        {
            TraceMT.WriteLine($">>>> ServerProxyBinder[{this}].Consume");
            try
            {
                channelFactory.CreateClientChannel();
                DeferDispose(channelFactory);

                // The wait comes after the client channel is registered and before activation, so
                // activation happens only once the server has signaled.
                WaitServerReady();

                return RemoteClient.Activate<T>(Url);
            }
            catch (Exception ex) when (ex.Trace()) { } finally { TraceMT.WriteLine($"<<<< ServerProxyBinder[{this}].Consume"); }

            // Reached only when Trace() returned true for a caught exception, so that exception is
            // replaced by InvalidOperationException. When Trace() returns false, the original
            // exception propagates.
            throw new InvalidOperationException();
        }

        public override string ToString() {return ModuleFullName;}

        protected void DeferDispose(IDisposable disposable) {this.disposable.Add(disposable);}

        private IDisposable NotifyServerReady()
        {
            var eventWaitHandle = CreateServerReadyEvent();
            eventWaitHandle.Set();
            return eventWaitHandle;
        }

        private void WaitServerReady()
        {
            using (var eventWaitHandle = CreateServerReadyEvent())
            {
                // The base timeout is five seconds, passed through TimeSpanEx.DebugAware.
                var timeoutMs = TimeSpanEx.DebugAware(TimeSpan.FromSeconds(5));
                if (!eventWaitHandle.WaitOne(timeoutMs))
                    throw new TimeoutException($"Service '{this}' not available");
            }
        }

        /// <summary>
        /// Server and client build the same name from ModuleFullName, for example
        /// "Svc-1.0-1-Core.Ready", which is how they find one event.
        /// </summary>
        private Platform.ReadyEvent CreateServerReadyEvent() {return new Platform.ReadyEvent(ModuleFullName + ".Ready");}
    }
}
