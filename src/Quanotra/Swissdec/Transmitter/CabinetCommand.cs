/*
 * Base for commands that act on a cabinet identified by a GUID. It gives subclasses a shared check
 * of their cabinet options.
 */
using Alririo;

using Quanotra.Swissdec.Data;

using Quanotra.Swissdec.Storage;

using System;

namespace Quanotra.Swissdec.Transmitter
{
    public abstract class CabinetCommand : Command
    {
        public CabinetCommand(ICabinetCommandOptions options, Guid cabinetId) : base(options: options, id: cabinetId)
        {
        }

        protected void ProcessDefaultOptions(ICommandTarget target)
        {
            var options = CommandOptions;

            // A null or empty cabinet reference ID is reported as a command-line error before any
            // cabinet work starts.
            if (string.IsNullOrEmpty(options.CabinetReferenceId))
            {
                throw new CommandLineException(options, "Missing cabinet reference ID");
            }
        }

        private ICabinetCommandOptions CommandOptions => Options as ICabinetCommandOptions;
    }
}
