/*
 * Event carrying one free-text line from a command, Info unless another kind is passed, as
 * RaiseLogError does with Error.
 */
using System;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
	[Serializable]
	public class CommandLogEvent : CommandEvent, ICommandLogEvent
	{
		public CommandLogEvent(ICommand command, string message, EventMessageKind messageKind = EventMessageKind.Info)
			: base (command)
		{
			this.message = message;
			this.messageKind = messageKind;
		}


		public override string							Message
		{
			get
			{
				return this.message;
			}
		}

		public override EventMessageKind				MessageKind
		{
			get
			{
				return this.messageKind;
			}
		}

		/// <summary>
		/// Returns only the message, without the base's "name -- message" form.
		/// </summary>
		public override string							ToString()
		{
			return this.Message;
		}


		readonly string									message;
		readonly EventMessageKind						messageKind;
	}
}
