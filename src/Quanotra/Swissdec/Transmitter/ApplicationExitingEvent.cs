/*
 * Info-level event announcing that the server is stopping, with a fixed message. It is built
 * either from a command, carrying that command's name, context and id, or by the server with no
 * command at all.
 */
using System;
using System.Reactive.Linq;
using System.Xml.Serialization;

namespace Quanotra.Swissdec.Transmitter
{
	[Serializable]
	public class ApplicationExitingEvent : CommandEvent, IApplicationExitingEvent
	{
		public ApplicationExitingEvent(ICommand command)
			: base (command)
		{
		}

		/// <summary>
		/// Raised by the server itself, for every client.
		/// </summary>
		public ApplicationExitingEvent(ICommandTarget source)
			: base ("sd", null)
		{
		}

		public override string							Message
		{
			get
			{
				return "Server stopped.";
			}
		}

		public override EventMessageKind				MessageKind
		{
			get
			{
				return EventMessageKind.Info;
			}
		}
	}
}
