using Alririo;
using Quanotra.Swissdec.Model;
using System;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to stow the current cases.
    /// </summary>
    public class ElmCabinetStowCommand : ElmCabinetCommand
    {

        /// <summary>
        /// The stow frames go straight into the base pipeline, so Wait, Run and StatusPath decide
        /// which of them reach the client.
        /// </summary>
        public ElmCabinetStowCommand(IElmCabinetStowOptions options, Guid cabinetId)
            : base(options, cabinetId)
        {
        }

        /// <summary>
        /// Executes this command against a target.
        /// </summary>
        /// <param name="target">The target to work on.</param>
        protected override void DoExecute(ICommandTarget target)
        {

            // Initialize the command options.
            ProcessDefaultOptions(target);

            // Create a typed target.
            var cabinet = (ElmCabinet)target;

            // Get the stowed case status frames.
            var caseFrames = cabinet.Store.Stow();

            // Execute the command using the case status frames.
            DoExecute(cabinet, caseFrames);

        }

    }
}
