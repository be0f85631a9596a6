using Alririo;
using System;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to get the completion.
    /// </summary>
    public class ElmCabinetCompleteCommand : ElmCabinetCommand
    {

        /// <summary>
        /// The options must implement IElmCabinetRunOptions; the private CommandOptions below hides
        /// the base one with that narrower type.
        /// </summary>
        public ElmCabinetCompleteCommand(IElmCabinetRunOptions options, Guid cabinetId)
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

            // Get the completion case status frames.
            var caseFrames = cabinet.Store.Complete();

            // Execute the command using the case status frames.
            DoExecute(cabinet, caseFrames);

        }

        /// <summary>
        /// Hides the base CommandOptions; inside this class it returns null if the options are not
        /// run options.
        /// </summary>
        private IElmCabinetRunOptions CommandOptions
        {
            get { return Options as IElmCabinetRunOptions; }
        }

    }
}
