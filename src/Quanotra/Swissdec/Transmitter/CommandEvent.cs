using System;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
	/// <summary>
	/// Base event tied to a command by entity id, so listeners can filter for one command.
	/// </summary>
	[Serializable]
	public class CommandEvent : SerializableEvent, ICommandEvent
	{
		public CommandEvent(ICommand command)
			: base (command.Name, command.Context)
		{
			this.CommandEntityId = command.EntityId;
		}

		/// <summary>
		/// An event of no command, such as the server's own; a null context reaches every client.
		/// </summary>
		public CommandEvent(string name, object context)
			: base (name, context)
		{
		}

		public CommandEvent(CommandException e)
			: base (e.CommandName, e.CommandContext)
		{
			this.CommandEntityId = e.CommandGuid;
		}


		public Guid										CommandEntityId
		{
			get;
			private set;
		}
	}
}
