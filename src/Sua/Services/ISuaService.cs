/*
 * An observable message source with an id; a consumer plugs in a channel epic, getting a
 * disposable, and can run text commands.
 */
using System;
using Alririo.Epics;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Messages;

namespace Sua.Services
{
	public interface ISuaService : IObservable<IMessage>, IDisposable
	{
		SuaServiceId Id { get; }

		IDisposable Plug(ConsumerKind channelOwner, Epic<IMessage, IMessage> channel);


		void RunCommand(string command, string args);
	}
}
