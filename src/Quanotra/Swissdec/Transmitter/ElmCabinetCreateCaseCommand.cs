using Alririo;
using System;
using Quanotra.Swissdec.Model;
using System.Linq;
using System.IO;
using System.Reactive.Linq;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Transmitter;
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to create a new case.
    /// </summary>
    public class ElmCabinetCreateCaseCommand : ElmCabinetCommand
    {

        /// <summary>
        /// The options must implement IElmCabinetCreateCaseOptions, since the command reads case
        /// settings, receivers and the template from them.
        /// </summary>
        public ElmCabinetCreateCaseCommand(IElmCabinetCreateCaseOptions options, Guid cabinetId)
            : base(options, cabinetId)
        {
        }

        /// <summary>
        /// Executes this command against a target.
        /// </summary>
        /// <param name="target">The target to work on.</param>
        protected override void DoExecute(ICommandTarget target)
        {

            // Initialize the execution options.
            ProcessDefaultOptions(target);

            // Get the command options.
            var options = CommandOptions;

            // Check that there is one argument.
            if (options.Arguments.Count() != 1)
            {

                // Bail out, since it is a bad command line.
                throw new CommandLineException(Options, "Invalid number of arguments");

            }

            // Get the template declaration file path from the first command line argument.
            var declarationTemplatePath = options.GetFilePath(options.Arguments.Single(), extension: ".xml");

            // Check that the template declaration file path exists.
            if (!File.Exists(declarationTemplatePath))
            {

                // Bail out, since the file was not found.
                throw new CommandLineException(Options, "Template declaration file not found");

            }

            // Raise a log event with information about the execution.
            RaiseLogEvent(target, SwissdecTargetHint, EventMessageKind.Info);

            // Create a typed Swissdec cabinet.
            var cabinet = (ElmCabinet)target;

            // Create the case.
            var createCase = cabinet.Store

                // Create and add the new case.
                .CreateCase(options.CaseSettings, declarationTemplatePath, options.TestCase, options.ReceiverSpecs, options.CaseToSubstituteSpec)

                // Return the case status frames.
                .LastOrDefaultAsync().SelectMany(_ => cabinet.Store.CurrentCaseFrame())

                ;

            // Execute the command using the case status frames.
            DoExecute(cabinet, createCase);

        }

        #region Properties

        /// <summary>
        /// Throws if the options are not create-case options or carry no case settings, since each
        /// step is dereferenced unchecked; it is read only after the argument checks.
        /// </summary>
        private string SwissdecTargetHint => CommandOptions.CaseSettings.Configuration.GetSwissdecTargetHint();

        /// <summary>
        /// Null when the options are not IElmCabinetCreateCaseOptions; the execute path reads it
        /// right after ProcessDefaultOptions.
        /// </summary>
        private IElmCabinetCreateCaseOptions CommandOptions
        {
            get { return Options as IElmCabinetCreateCaseOptions; }
        }
        #endregion
    }
}
