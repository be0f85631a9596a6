using Alririo;
using System;
using Quanotra.Swissdec.Model;
using System.Reactive.Linq;
using Quanotra.Swissdec.Transmitter;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to log the messages of a case to the standard console.
    /// </summary>
    public class ElmCabinetLogCommand : ElmCabinetCommand
    {

        /// <summary>
        /// Logs the receivers of the current frame and then completes, without going through the
        /// base status pipeline.
        /// </summary>
        public ElmCabinetLogCommand(IElmCabinetLogOptions options, Guid cabinetId)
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

            // Get the current receiver frames.
            var preLog = ((ElmCabinet)target).Store.CurrentReceiverFrame()

                // Collect all the receivers in one list.
                .Aggregate(
                    new List<CaseReceiver>(),
                    (acc, receivers) =>
                    {
                        // All frames are collected into one list, so the log is raised once, after
                        // the receiver stream completes.
                        acc.AddRange(receivers);
                        // The same list instance is returned so the accumulator is not copied for
                        // each frame.
                        return acc;
                    })

                // Log the case messages.
                .Do(receivers => RaiseLogEvent(target, receivers.Log()))

                .Publish();

            // Completion events fire once the single aggregated list has been logged.
            var log = ToEvents(preLog, CreateCommandCompletedEvents);

            // Subscribes before Connect so the aggregated result is not missed by the published
            // source.
            Disposable.Add(log.Subscribe(x => RaiseEvent(target, x)));

            // Connecting starts the receiver stream; the connection is disposed with the command.
            Disposable.Add(preLog.Connect());

        }

        #region Properties

        /// <summary>
        /// Null when the options are not IElmCabinetLogOptions; it is not read in this class.
        /// </summary>
        private IElmCabinetLogOptions CommandOptions
        {
            get { return Options as IElmCabinetLogOptions; }
        }

        #endregion
    }
}
