/*
 * Wraps a failure raised while running a named command, keeping the command's name, context object
 * and Guid alongside the original exception.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Quanotra.Swissdec.Transmitter
{
    [Serializable]
    public class CommandException : Exception
    {
        /// <summary>
        /// The message becomes "ERROR: " plus the inner exception's message, so a null
        /// innerException throws before the base constructor runs.
        /// </summary>
        public CommandException(string commandName, object commandContext, Guid commandGuid, Exception innerException) : base($"ERROR: {innerException.Message}", innerException)
        {
            CommandName = commandName;
            CommandContext = commandContext;
            CommandGuid = commandGuid;
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected CommandException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        public string CommandName { get; private set; }
        public object CommandContext { get; private set; }
        public Guid CommandGuid { get; private set; }
    }
}
