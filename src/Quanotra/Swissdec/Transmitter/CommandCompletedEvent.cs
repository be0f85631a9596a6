/*
 * Info-level event with the fixed message "Completed.", which Command raises before
 * ClientReleasedEvent when a command finishes without error.
 */
using System;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
	[Serializable]
	public class CommandCompletedEvent : CommandEvent, ICommandCompletedEvent
	{
		public CommandCompletedEvent(ICommand command)
			: base (command)
		{
		}

		
		public override string							Message
		{
			get
			{
				return string.Format ("Completed.");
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
