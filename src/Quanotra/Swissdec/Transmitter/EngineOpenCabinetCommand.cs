/*
 * Opens a cabinet on an Engine target, either an existing one by reference id or one stored at a
 * path given as argument. It then passes the cabinet and its store's current case frame to the
 * two-argument DoExecute.
 */
using System;
using System.Linq;

using Alririo.IO;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Storage.Files;
using System.Reactive.Disposables;

namespace Quanotra.Swissdec.Transmitter
{
    public class EngineOpenCabinetCommand
        : CabinetCommand
    {
        public EngineOpenCabinetCommand(IEngineOpenCabinetOptions options, object context, Guid engineEntityId)
            :
                base (options, context, engineEntityId)
        {
        }


        protected override void DoExecute(ICommandTarget target)
        {
            ProcessDefaultOptions(target);

            var cabinet = this.ProcessArguments(target as Engine);
            // The case frame is read from the opened cabinet's store, so it is only reached after
            // a successful open.
            var cases   = cabinet.Store.CurrentCaseFrame();
            
            this.DoExecute(cabinet, cases);
        }


        private IEngineOpenCabinetOptions CommandOptions
        {
            get
            {
                return this.Options as IEngineOpenCabinetOptions;
            }
        }

        /// <summary>
        /// Every cabinet setting comes from the options; only the store location comes from the
        /// argument.
        /// </summary>
        private CabinetId CreateCabinetId(IStoreNodeLocation storeLocation)
        {
            var commandOptions = this.CommandOptions;
            return new CabinetId
            (
                storeLocation,
                commandOptions.CompletionKind,
                commandOptions.ResultIntegrationServiceKind,
                commandOptions.ClientKind,
                commandOptions.ClientWipcHandle,
                commandOptions.DefaultCaseSettings,
                commandOptions.InstantiateCantonsOfTaxation
            );
        }

        /// <summary>
        /// Accepts zero or one argument. With none, the cabinet is opened by CabinetReferenceId
        /// alone. With one, the path is resolved against CurrentWorkingDirectory, passed through
        /// EnsureExists and opened with a full CabinetId and the options' scheduler. Two or more
        /// arguments are rejected before anything is opened.
        /// </summary>
        private Cabinet ProcessArguments(Engine engine)
        {
            var commandOptions = this.CommandOptions;
            if (commandOptions.Arguments.Count () > 1)
            {
                throw new CommandLineException (this.Options, "Invalid number of arguments");
            }

            var argument = commandOptions.Arguments.FirstOrDefault ();

            Cabinet cabinet;
            try
            {
                if (argument == null)
                {
                    cabinet = engine.OpenCabinet (commandOptions.CabinetReferenceId);
                }
                else
                {
                    argument = argument.GetFullPath (this.Options.CurrentWorkingDirectory);

                    var storeLocation = new StoreNodeLocation (argument)
                        .EnsureExists ();

                    var cabinetId = this.CreateCabinetId (storeLocation);

                    cabinet = engine.OpenCabinet (cabinetId, commandOptions.CabinetReferenceId, commandOptions.Scheduler);
                }
            }
            catch (Exception e)
            {
                // Any failure here, including a target that is not an Engine, is rethrown as
                // CommandLineException so the error event shows its message.
                throw new CommandLineException (this.Options, e);
            }

            return cabinet;
        }
    }
}
