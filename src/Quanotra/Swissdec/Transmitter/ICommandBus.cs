/*
 * Command bus that is both an observable and an observer of commands, so commands can be pushed in
 * and subscribed to, and it exposes an event bus.
 */
using System;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Transmitter
{
	public interface ICommandBus
		: ISubject<ICommand>, IDisposable
	{
		IEventBus EventBus
		{
			get;
		}

	}
}
