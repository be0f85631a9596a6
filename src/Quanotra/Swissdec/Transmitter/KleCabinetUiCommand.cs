using Alririo;
using Alririo.IO;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to launch a Kle user interface for a cabinet.
    /// </summary>
    public class KleCabinetUiCommand : CabinetCommand
    {

        /// <summary>
        /// Launches a separate viewer process and completes at once, without waiting for the
        /// viewer.
        /// </summary>
        public KleCabinetUiCommand(ICabinetCommandOptions options, Guid cabinetId)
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

            // Create the typed target.
            var cabinet = (KleCabinet)target;

            // Start the UI process.
            StartUiProcess(

                // Pass the Transmitter port.
                transmitterPort: options.TransmitterUri.Port,

                // Pass the cabinet location.
                cabPath: cabinet.Id.StoreLocation.FullName);

            // Release the target, since no more events are to be expected.
            ReleaseClient(target);

            // Raise the completion event.
            RaiseCompleted(target);

        }

        /// <summary>
        /// Expects exactly one kle.exe directly inside the sibling Kle.Consumer.Winforms folder;
        /// Single throws when there is none or more than one. The cabinet path is quoted so a path
        /// with spaces stays a single argument, and disposing the Process handle does not end the
        /// launched viewer.
        /// </summary>
        private void StartUiProcess(int transmitterPort, string cabPath)
        {

            // Find the executing directory.
            var executingDirectoryName = DirectoryEx.GetExecutingDirectoryName();

            // Switch to the Kle.Consumer.Winforms directory, a sibling of the executing directory.
            var kleDirectoryName = DirectoryEx.GetSiblingDirectoryName(executingDirectoryName, "Kle.Consumer.Winforms");

            // Get the single user interface process file path.
            var kleProcessPath = DirectoryEx.GetFilePathsBelow(kleDirectoryName, "kle.exe", SearchOption.TopDirectoryOnly).Single();

            // Start the user interface and leave it running.
            using (Process.Start(kleProcessPath, string.Format(@"--port={0} ""{1}""", transmitterPort, cabPath)))
            {
            }
        }

        #region Properties

        /// <summary>
        /// Null when the options are not IKleCabinetUiOptions; TransmitterUri is read through it
        /// without a check.
        /// </summary>
        private IKleCabinetUiOptions CommandOptions
        {
            get { return Options as IKleCabinetUiOptions; }
        }
        #endregion
    }
}
