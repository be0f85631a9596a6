/*
 * Error-level event carrying the exception that ended a command. It is built from a command and
 * its cause, or from a CommandException whose InnerException becomes the cause.
 */
using Alririo;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Xml.Serialization;

namespace Quanotra.Swissdec.Transmitter
{
	[Serializable]
	public class CommandErrorEvent : CommandEvent, ICommandErrorEvent
	{
		public CommandErrorEvent(ICommand command, Exception exception)
			: base (command)
		{
			this.Exception = exception;
		}

		public CommandErrorEvent(CommandException e)
			: base (e)
		{
			this.Exception = e.InnerException;
		}


		public Exception								Exception
		{
			get;
			private set;
		}

		
		public override string							Message
		{
			get
			{
				return string.Format ("ERROR: {0}", this.ExceptionMessage);
			}
		}

		
		public override EventMessageKind				MessageKind
		{
			get
			{
				return EventMessageKind.Error;
			}
		}

		/// <summary>
		/// Prefers the message of the first CommandLineException found by Exceptions(), so wrapped
		/// command-line errors read briefly; otherwise it falls back to the full ToString with type
		/// and stack trace.
		/// </summary>
		private string									ExceptionMessage
		{
			get
			{
				var e = this.Exception
					.Exceptions ()
					.OfType<CommandLineException> ()
					.FirstOrDefault ();

				if (e != null)
				{
					return e.Message;
				}

				return this.Exception.ToString ();
			}
		}
	}
}
