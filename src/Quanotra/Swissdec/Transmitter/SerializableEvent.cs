/*
 * Base event carrying the name and context of the command it belongs to; Message defaults to that
 * name and MessageKind to None unless a subclass overrides them.
 */
using Alririo;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Transmitter
{
    [Serializable]
	public class SerializableEvent : Entity, IEvent
	{
		public SerializableEvent(string name, object context)
		{
			this.CommandName = name;
			this.CommandContext = context;
		}


		public string CommandName
		{
			get;
			private set;
		}

		public object CommandContext
		{
			get;
			private set;
		}

		public virtual string						Message
		{
			get
			{
                return this.CommandName;
			}
		}

		public virtual EventMessageKind				MessageKind
		{
			get
			{
				return EventMessageKind.None;
			}
		}
        
        /// <summary>
        /// Name "open" with message "Completed." gives open -- Completed.
        /// </summary>
        public override string ToString()
        {
            return string.Format ("{0} -- {1}", this.CommandName, this.Message);
        }
	}
}
