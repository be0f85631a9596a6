using Alririo;
using Alririo.Diagnostics;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Transmitter;
using System;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to release the completion of a case.
    /// </summary>
    public partial class ElmCabinetReleaseCompletionCommand : ElmCabinetCommand
    {

        /// <summary>
        /// Only valid when the cabinet's completion service is of the Manual kind (open --cr=manual);
        /// any other kind throws before any cases are touched.
        /// </summary>
        public ElmCabinetReleaseCompletionCommand(IElmCabinetReleaseCompletionOptions options, Guid cabinetId)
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

            // Get the command options.
            var options = CommandOptions;

            // Create a typed Swissdec cabinet.
            var cabinet = (ElmCabinet)target;

            // Check that the completion service is of the expected kind.
            if (cabinet.Services.CompletionService.Kind != CompletionKind.Manual)
            {

                // Oops, bad state, so bail out with warning.
                throw new CommandLineException(options, "Invalid completion release service type");

            }

            // Execute the command using the case status frames.
            DoExecute(cabinet, GetReleaseCompletionCases(cabinet, options));

        }
        #region Properties

        /// <summary>
        /// Null when the options are not release-completion options; it is passed on to the release
        /// step.
        /// </summary>
        private IElmCabinetReleaseCompletionOptions CommandOptions
        {
            get { return Options as IElmCabinetReleaseCompletionOptions; }
        }

        #endregion
    }
}
