using Alririo;
using Alririo.Diagnostics;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Memos;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Transmitter;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using StoreMemo = Quanotra.Swissdec.Model.Status.StoreMemo;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Defines a command that can be used to execute an Elm cabinet command.
    /// </summary>
    public abstract class ElmCabinetCommand : CabinetCommand
    {

        /// <summary>
        /// Base for the cabinet commands that turn a stream of case status frames into client
        /// events; the options passed in must implement IElmCabinetCommandOptions, or
        /// CommandOptions yields null.
        /// </summary>
        public ElmCabinetCommand(IElmCabinetCommandOptions options, Guid cabinetId)
            : base(options, cabinetId)
        {
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="cabinet">The cabinet to execute the command against.</param>
        /// <param name="caseFrames">The case status frames.</param>
        protected void DoExecute(ElmCabinet cabinet, IObservable<IEnumerable<Case>> caseFrames)
        {
            // Batch the case status frames in a command scope, since we need multiple consumers.
            var source = caseFrames.Publish();

            // Get the command options.
            var options = CommandOptions;

            // Create the events.
            var events = CreateEvents(cabinet, options, source);

            // Raise the events on the cabinet.
            Disposable.Add(events.Subscribe(x => RaiseEvent(cabinet, x)));

            // Connect the source batcher inside a command scope.
            Disposable.Add(source.Connect());

        }

        /// <summary>
        /// Creates the release completions events.
        /// </summary>
        /// <returns>The release completion events.</returns>
        protected override IEnumerable<ICommandEvent> CreateReleaseClientEvents()
        {

            // Return the base release completion events with the status location events prepended.
            return CreateStatusLocationEvents().Concat(base.CreateReleaseClientEvents());

        }

        /// <summary>
        /// Creates the completion event.
        /// </summary>
        /// <returns>The completion event.</returns>
        protected override IEnumerable<ICommandEvent> CreateCommandCompletedEvents()
        {

            // Return the base completed events with the status location events prepended.
            return CreateStatusLocationEvents().Concat(base.CreateCommandCompletedEvents());

        }

        /// <summary>
        /// Used where only the current state matters: nothing after the first frame reaches the
        /// client, so later progress of a run is dropped.
        /// </summary>
        private static IObservable<IEnumerable<Case>> FirstCaseFrame(IObservable<IEnumerable<Case>> caseFrames)
        {

            // Ignore all but the first (i.e. the current) case frame.
            return caseFrames.Take(1);

        }

        /// <summary>
        /// Emits only once the frame stream completes; a source that never completes never produces
        /// completion events from this path.
        /// </summary>
        private static IObservable<IEnumerable<Case>> LastCompletedCaseFrame(IObservable<IEnumerable<Case>> caseFrames)
        {

            // Ignore all but the final (i.e. eventually completed) case frame.
            return caseFrames.Complete().LastAsync();

        }

        /// <summary>
        /// Keeps only the last receiver frame; on an empty receiver stream the default is filtered
        /// out, so nothing is emitted rather than a null.
        /// </summary>
        private static Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> LastReceiverFrameSelector()
        {

            // LastOrDefaultAsync yields null for an empty stream, which NonNull removes.
            return frame => frame.LastOrDefaultAsync().NonNull();

        }

        /// <summary>
        /// Captures StatusCount once, when the selector is built, so later option changes do not
        /// alter it. A count of 3 passes the first three receiver frames; 0 or a negative value
        /// passes them all.
        /// </summary>
        private Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> ReceiverFramesSelector()
        {
            // Get the count of receiver frames to select and capture it.
            var count = CommandOptions.StatusCount;

            // Return a function that select the the first count receiver frames, or all receiver frames if the count is zero or negative.
            return count >= 1
                ? (Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>>)(frame => frame.Take(count))
                : frame => frame;

        }

        /// <summary>
        /// Null when the options object does not implement IElmCabinetCommandOptions; callers
        /// dereference it without a check.
        /// </summary>
        private IElmCabinetCommandOptions CommandOptions
        {
            get { return Options as IElmCabinetCommandOptions; }
        }

        /// <summary>
        /// Creates the events.
        /// </summary>
        /// <param name="options">The command options.</param>
        /// <param name="caseFrames">The case status frames.</param>
        /// <returns>The events.</returns>
        private IObservable<IEnumerable<ICommandEvent>> CreateEvents(ElmCabinet cabinet, IElmCabinetCommandOptions options, IObservable<IEnumerable<Case>> caseFrames)
        {

            // Determine if the command should wait for completion.
            if (options.Wait)
            {

                // Determine if the command should run the declaration.
                if (options.Run)
                {

                    // Determine if the command should handle status.
                    if (options.StatusPath == null)
                    {

                        // Select the last completed case frame.
                        var holds = LastCompletedCaseFrame(caseFrames);

                        // Return the command completed hold events.
                        return ToEvents(holds, CreateCommandCompletedEvents);

                    }
                    else
                    {

                        // Select the last completed case frame.
                        var holds = LastCompletedCaseFrame(caseFrames);

                        // Get and save the status for the run case frame, and get the status memo.
                        var statusHold = GetAndSaveStatus(cabinet, holds, LastReceiverFrameSelector());

                        // Return the command completed hold events.
                        return ToEvents(statusHold, CreateCommandCompletedEvents);

                    }

                }
                else
                {

                    // Determine if the command should handle status.
                    if (options.StatusPath == null)
                    {

                        // Select the first case frame.
                        var statuses = FirstCaseFrame(caseFrames);

                        // Return the command completed status events.
                        return ToEvents(statuses, CreateCommandCompletedEvents);

                    }
                    else
                    {

                        // Select the first case frame.
                        var statuses = FirstCaseFrame(caseFrames);

                        // Get and save the status for the check case frame, and get the status memo.
                        var statusStatus = GetAndSaveStatus(cabinet, statuses, ReceiverFramesSelector());

                        // Return the command completed status events.
                        return ToEvents(statusStatus, CreateCommandCompletedEvents);

                    }

                }

            }
            else
            {

                // Determine if the command should run the declaration.
                if (options.Run)
                {

                    // Determine if the command should handle status.
                    if (options.StatusPath == null)
                    {

                        // Select the first case frame.
                        var firstCaseFrame = FirstCaseFrame(caseFrames);

                        // Select the last case frame.
                        var lastCaseFrame = LastCompletedCaseFrame(caseFrames);

                        // Return the release client and completion events with the release client event delayed.
                        return

                            // Merge the release client events with the command completed events.
                            Observable.Merge(

                                // Return the release client events, on the first case frame.
                                ToEvents(firstCaseFrame, CreateReleaseClientEvents),

                                // Return the command completion events, on the final case frame.
                                ToEvents(lastCaseFrame, CreateCommandCompletedEvents));

                    }
                    else
                    {

                        // Select the first case frame.
                        var firstCaseFrame = FirstCaseFrame(caseFrames);

                        // Select the last case frame.
                        var lastCaseFrame = LastCompletedCaseFrame(caseFrames);

                        // Get and save the status for the run case frame, and get the status memo.
                        var savedStatusStatus = GetAndSaveStatus(cabinet, firstCaseFrame, ReceiverFramesSelector()).Publish().RefCount();

                        // Create a completion signal for the saved status.
                        var savedStatusCompletion = Observable.Merge(

                            // Map the saved status memo to a unit.
                            savedStatusStatus.ToVoid(),

                            // Map the last case frame to a unit.
                            lastCaseFrame.ToVoid())

                            // Return the completion signal.
                            .Mute();

                        // Return the release client and completion events with the release client event delayed.
                        return

                            // Merge the release client events with the command completed events.
                            Observable.Merge(

                                // Return the release client event.
                                ToEvents(savedStatusStatus, CreateReleaseClientEvents),

                                // Return the command completed event, once both the status and the last case frame are done.
                                ToEvents(savedStatusCompletion, CreateCommandCompletedEvents));

                    }

                }
                else
                {

                    // Determine if the command should handle status.
                    if (options.StatusPath == null)
                    {

                        // Select the first case frame.
                        var statuses = FirstCaseFrame(caseFrames);

                        // Return the release client events first, followed by the completion events. The release client events are picked up when the declaration is sent.
                        return ToEvents(statuses, CreateCommandCompletedEvents).StartWith(CreateReleaseClientEvents());
                    }
                    else
                    {

                        // Select the first case frame.
                        var statuses = FirstCaseFrame(caseFrames);

                        // Get and save the status for the check case frame, and get the status memo.
                        var statusStatus = GetAndSaveStatus(cabinet, statuses, ReceiverFramesSelector());

                        // Return the completion events.
                        return ToEvents(statusStatus, CreateCommandCompletedEvents);
                    }

                }

            }

        }

        /// <summary>
        /// Gets the and saves status.
        /// </summary>
        /// <param name="caseFrames">The case status frames.</param>
        /// <param name="receiverFrameFilter">The receiver frame filter.</param>
        /// <returns>The status memos.</returns>
        private IObservable<StoreMemo> GetAndSaveStatus(ElmCabinet cabinet, IObservable<IEnumerable<Case>> caseFrames, Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> receiverFrameFilter)
        {

            // Create the status memos.
            return Observable.Create<StoreMemo>(observer =>
            {

                // Get the status generator.
                var statusGenerator = cabinet.StatusGenerator;

                // Trigger a status for every case status frame.
                caseFrames = caseFrames

                    // Process all elements with the status generator.
                    .Do(caseFrame => statusGenerator.TriggerStatus(caseFrame, receiverFrameFilter));

                // Start with an empty observable.
                var statusMemos = Observable.Empty<StoreMemo>();

                // Check if full status was requested.
                if (CommandOptions.FullStatus == true)
                {

                    // Use the full status instance.
                    statusMemos = statusGenerator.Statuses

                        // Look at every status.
                        .CompleteWhen(status => status.IsDone)

                        // Save every status.
                        .Select(status => status.Save(CreateStatusLocation(cabinet)));

                }
                else
                {

                    // Use the reduced status instance.
                    statusMemos = statusGenerator.StatusChanges

                        // Look at every status.
                        .CompleteWhen(changes => changes.IsDone)

                        // Save every status.
                        .Select(changes => changes.Save(CreateStatusLocation(cabinet)));

                }

                // Limit the status memos to the status count, if needed.
                var statusCount = CommandOptions.StatusCount;
                // Same rule as the receiver selector: below 1 means unlimited, so 0 keeps every
                // memo and 2 keeps the first two.
                statusMemos = statusCount < 1 ? statusMemos : statusMemos.Take(statusCount);

                // Return a disposable for the status memos and case status frames.
                return new CompositeDisposable(

                    // Subscribe to the status memos.
                    statusMemos.Subscribe(observer),

                    // Subscribe to the case status frames.
                    caseFrames.Subscribe(Actions.Nop, observer.OnError, Actions.Nop));

            });

        }

        /// <summary>
        /// Creates the status location.
        /// </summary>
        /// <returns>The status location.</returns>
        private IStoreLeafLocation CreateStatusLocation(ElmCabinet cabinet)
        {
            
            // The status file is resolved against the cabinet's store folder, so a relative
            // StatusPath lands inside the cabinet.
            return this.CreateStoreFile(this.CommandOptions.StatusPath, cabinet.Id.StoreLocation.FullName);
            
        }

        /// <summary>
        /// Creates the status location events.
        /// </summary>
        /// <returns>The status location events.</returns>
        private IEnumerable<ICommandEvent> CreateStatusLocationEvents()
        {
            
            // Always empty, so the release and completion events are currently just the base
            // events.
            return Enumerable.Empty<ICommandEvent>();
            
        }

    }

}
