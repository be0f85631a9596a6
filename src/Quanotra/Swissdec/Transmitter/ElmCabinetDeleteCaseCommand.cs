using Alririo;
using Quanotra.Swissdec.Model;
using System.Linq;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to delete a case.
    /// </summary>
    public class ElmCabinetDeleteCaseCommand : ElmCabinetCommand
    {

        /// <summary>
        /// The options must implement IElmCabinetDeleteCaseOptions; the single argument is parsed
        /// as the case GUID.
        /// </summary>
        public ElmCabinetDeleteCaseCommand(IElmCabinetDeleteCaseOptions options, System.Guid cabinetId)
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

            // Get the ID from the first command line argument.
            var caseId = System.Guid.Parse(options.Arguments.Single());

            // Create a typed Swissdec cabinet.
            var cabinet = (ElmCabinet)target;

            // Delete the case.
            var deleteCase = cabinet.Store

                // Execute the command.
                .DeleteCase(caseId)

                // Return the case status frame.
                .LastOrDefaultAsync().SelectMany(_ => cabinet.Store.CurrentCaseFrame())

                ;

            // Execute the command using the case status frames.
            DoExecute(cabinet, deleteCase);

        }

        #region Properties

        /// <summary>
        /// Null when the options are not delete-case options; only Arguments is read through it.
        /// </summary>
        private IElmCabinetDeleteCaseOptions CommandOptions
        {
            get { return Options as IElmCabinetDeleteCaseOptions; }
        }

        #endregion
    }
}
