/*
 * Observable stream of consumer messages that accepts channels plugged in per owning ConsumerKind,
 * each plug returning an IDisposable, and that runs named commands with arguments.
 */
using Alririo.Epics;
using Quanotra.Swissdec.Consumer;
using System;

namespace Quanotra.Swissdec.Services
{
	public interface IPaulService : IObservable<IConsumerMessage>, IDisposable
	{
		PaulServiceId					Id { get; }

		IDisposable						Plug(ConsumerKind channelOwner, Epic<IConsumerMessage, IConsumerMessage> channel);
		void							RunCommand(string command, string args);
	}
}
