using Alririo;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Storage.Files;
using Quanotra.Swissdec.Services;
using System;
using System.IO;
using System.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to merge a store into the cabinet.
    /// </summary>
    public class ElmCabinetMergeCommand : ElmCabinetCommand
    {

        /// <summary>
        /// The options must implement IElmCabinetMergeOptions; the single argument is the folder of
        /// the store to merge in, and DeleteSource decides whether that folder's data is removed
        /// afterwards.
        /// </summary>
        public ElmCabinetMergeCommand(IElmCabinetMergeOptions options, Guid cabinetId)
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

            // Get the store path, relative to the client's working directory like the other commands.
            var storePath = Alririo.IO.PathEx.GetFullPath(options.Arguments.First(), Options.CurrentWorkingDirectory);

            // Check if the store path does not exist.
            if (!Directory.Exists(storePath))
            {

                // Bail out, since the folder does not exist.
                throw new CommandLineException(Options, "Swissdec folder not found: '" + options.Arguments.First() + "'");

            }

            // Create a typed Swissdec cabinet.
            var cabinet = (ElmCabinet)target;

            // Load the data store.
            var dataStore = LoadDataStore(storePath, ((ISwissdecServices)cabinet.Store.Services).DefaultCaseSettings);

            // Create the merge.
            var merge = cabinet.Store

                // Execute the command.
                .Merge(dataStore, options.DeleteSource)

                ;

            // Execute the command using the case status frames.
            DoExecute(cabinet, merge);

        }

        #region Properties

        /// <summary>
        /// Null when the options are not merge options; Arguments and DeleteSource are read through
        /// it.
        /// </summary>
        private IElmCabinetMergeOptions CommandOptions
        {
            get { return Options as IElmCabinetMergeOptions; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Loads the data store.
        /// </summary>
        /// <param name="storePath">The store path.</param>
        /// <returns>The data store.</returns>
        private IStore LoadDataStore(string storePath, Swissdec.CaseSettings settings)
        {

            // Set up a run scope.
            try
            {

                // Load the store.
                return FileStore.Load(new StoreNodeLocation(storePath), settings);

            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {

                // Throw a more useful exception.
                throw new CommandLineException(Options, e);

            }

        }

        #endregion Methods
    }
}
