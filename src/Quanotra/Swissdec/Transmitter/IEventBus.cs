/*
 * Two-way event stream with local and remote views, where each subscription gets a Guid used later
 * to unsubscribe.
 */
using System;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Transmitter
{
    public interface IEventBus : ISubject<IEvent>, IDisposable
    {
        IObservable<IEvent> LocalEvents { get; }
        IObservable<IEvent> RemoteEvents { get; }

        Guid SubscribeEx(IObserver<IEvent> observer);
        bool Unsubscribe(Guid id);
    }
}
