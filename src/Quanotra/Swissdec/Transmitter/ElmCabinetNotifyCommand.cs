using Alririo;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Transmitter;
using System;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to notify the receipt of a completion. In other
    /// words, this instructs Swissdec to fetch the completions and mark them as processed
    /// (when in default mode).
    /// </summary>
    public partial class ElmCabinetNotifyCommand : ElmCabinetCommand
    {

        /// <summary>
        /// Runs the four notification steps concurrently, waits until all of them have finished,
        /// and then reports the current case frame once.
        /// </summary>
        public ElmCabinetNotifyCommand(IElmCabinetNotifyOptions options, Guid cabinetId)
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

            // Get the notify options.
            var options = CommandOptions;

            // Create a typed Swissdec cabinet.
            var cabinet = (ElmCabinet)target;

            // Create the cases to notify.
            var notifyCases = Observable.Merge(

                    // Get the cases that got their results integrated.
                    GetResultIntegratedCases(cabinet, options),

                    // Get the cases that got their completion integration started.
                    GetCompletionStartedCases(cabinet, options),

                    // Get the case that got their completion integration stopped.
                    GetCompletionCompletedCases(cabinet, options),

                    // Get the cases that got their polling resumed.
                    GetResumePollingCases(cabinet, options)
                )

                .LastOrDefaultAsync().SelectMany(_ => cabinet.Store.CurrentCaseFrame())

                ;

            // Execute the command using the case status frames.
            DoExecute(cabinet, notifyCases);

        }

        #region Properties

        /// <summary>
        /// Null when the options are not IElmCabinetNotifyOptions; it is passed to each
        /// notification step.
        /// </summary>
        private IElmCabinetNotifyOptions CommandOptions
        {
            get { return Options as IElmCabinetNotifyOptions; }
        }

        #endregion
    }
}
