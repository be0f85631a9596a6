using Alririo;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Transmitter;
using System;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to get the status of the cases.
    /// </summary>
    public class ElmCabinetGetStatusCommand : ElmCabinetCommand
    {

        /// <summary>
        /// Reports the current state only; with Wait and Run unset the base class emits the release
        /// events before the first frame.
        /// </summary>
        public ElmCabinetGetStatusCommand(IElmCabinetGetStatusOptions options, Guid cabinetId)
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

            // Get the latest case status frame.
            var caseFrames = cabinet.Store.CurrentCaseFrame();

            // Execute the command using the case status frames.
            DoExecute(cabinet, caseFrames);

        }

    }
}
