/*
 * Fans events out to two kinds of listeners: Rx subscribers of an internal subject, reached
 * locally or through a remotable view, and observers registered by id with SubscribeEx and removed
 * with Unsubscribe. OnNext, OnError and OnCompleted feed the subject first and then a snapshot of
 * the registered observers. Remoting failures are swallowed, so one unreachable client does not
 * stop delivery to the rest.
 */
using Alririo;
using Alririo.Diagnostics;
using Alririo.Runtime.Remoting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Transmitter
{
    public class EventBus : RemoteObject, IEventBus
    {
        public IObservable<IEvent> LocalEvents
        {
            get { return this.bus.AsObservable(); }
        }

        public IObservable<IEvent> RemoteEvents
        {
            get { return this.bus.AsObservable().Remotable(); }
        }


        public void OnNext(IEvent value)
        {
            InvokeRemoteSafe(() => bus.OnNext(value));
            Observers.ForEach(o => InvokeRemoteSafe(() => o.OnNext(value)));
        }

        public void OnError(Exception error)
        {
            InvokeRemoteSafe(() => bus.OnError(error));
            Observers.ForEach(o => InvokeRemoteSafe(() => o.OnError(error)));
        }

        public void OnCompleted()
        {
            InvokeRemoteSafe(bus.OnCompleted);
            Observers.ForEach(o => InvokeRemoteSafe(o.OnCompleted));
        }

        public IDisposable Subscribe(IObserver<IEvent> observer)
        {
            return this.bus.Subscribe(observer);
        }

        /// <summary>
        /// Completion reaches both the subject and the registered observers; after completing, the
        /// subject ignores later events.
        /// </summary>
        public void Dispose()
        {
            TraceMT.WriteLine(">> EventBus.Dispose()");
            (this as IObserver<IEvent>).OnCompleted();
            TraceMT.WriteLine("<< EventBus.Dispose()");
        }



        public Guid SubscribeEx(IObserver<IEvent> observer)
        {
            // This method is present because the remoted events cannot be disposed.  They
            // keep a object reference to the remote event subscription.  To circumvent
            // this limitation, we create our own subscription system...

            var id = Guid.NewGuid();

            lock (this.observers)
            {
                this.observers.Add(id, observer);
            }

            return id;
        }

        /// <summary>
        /// Returns false for an id that is not, or no longer, registered.
        /// </summary>
        public bool Unsubscribe(Guid id)
        {
            lock (this.observers)
            {
                return this.observers.Remove(id);
            }
        }

        /// <summary>
        /// Copies the observers under the lock, so delivery runs outside it and registrations made
        /// during delivery cannot disturb the loop.
        /// </summary>
        private IObserver<IEvent>[] Observers
        {
            get
            {
                lock (this.observers)
                {
                    return this.observers.Values.ToArray();
                }
            }
        }

        /// <summary>
        /// Only remoting exceptions are swallowed; any other exception from an observer propagates
        /// to the caller.
        /// </summary>
        private static void InvokeRemoteSafe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (e.IsRemotingException())
            {
                // No need to handle it, since the remote Rx event subscription will
                // take care of this.
            }
        }


        private readonly Subject<IEvent> bus = new Subject<IEvent>();

        private readonly Dictionary<Guid, IObserver<IEvent>> observers = new Dictionary<Guid, IObserver<IEvent>>();
    }
}
