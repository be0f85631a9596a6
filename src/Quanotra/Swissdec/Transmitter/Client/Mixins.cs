/*
 * Extension methods turn a remote event or a local exception into an ExitMessage, the text and
 * colour kind that the client prints when it finishes.
 */
using System;
using Quanotra.Swissdec.Transmitter.Interfaces;

namespace Quanotra.Swissdec.Transmitter.Client
{
	public static class Mixins
	{


		public static ExitMessage ToExitMessage(this IEvent self)
		{
			return new ExitMessage { Message = self.ToString(), MessageKind = self.MessageKind };
		}


		public static ExitMessage ToExitMessage(this Exception self)
		{
			return new ExitMessage { Message = "sd -- ERROR: " + self.ToString(), MessageKind = EventMessageKind.CommandError };
		}


	}
}
