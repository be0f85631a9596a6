/*
 * Info-level event with a fixed message that Command and EventBusExtensions raise last, after a
 * completion or error event, or alone through ReleaseClient.
 */
using System;
using System.Reactive.Linq;
using System.Xml.Serialization;

namespace Quanotra.Swissdec.Transmitter
{
	[Serializable]
	public class ClientReleasedEvent : CommandEvent, IClientReleasedEvent
	{
		public ClientReleasedEvent(ICommand command)
			: base (command)
		{
		}
		
		/// <summary>
		/// Takes only the command's name and context, so CommandEntityId stays Guid.Empty.
		/// </summary>
		public ClientReleasedEvent(ICommand command, object context)
			: base (command.Name, context)
		{
		}

		public ClientReleasedEvent(CommandException e)
			: base (e)
		{
		}

		
		public override string							Message
		{
			get
			{
				return string.Format ("Command forwarded to server.", this.CommandName);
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
