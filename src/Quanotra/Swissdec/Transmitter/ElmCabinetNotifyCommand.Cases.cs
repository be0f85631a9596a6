/*
 * Four notify steps. Each hands its own specification list from the options to the matching
 * notification of the cabinet's store and passes on the observable of affected cases unchanged.
 */
using Quanotra.Swissdec.Model;
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public partial class ElmCabinetNotifyCommand
    {
        /// <summary>
        /// Each step marks the receivers that match its specifications and emits the cases that
        /// hold them.
        /// </summary>
        private static IObservable<IEnumerable<Case>> GetResultIntegratedCases(ElmCabinet cabinet, IElmCabinetNotifyOptions options)
        {
            return cabinet.Store.NotifyResultIntegrated(options.ResultIntegratedSpecs);
        }

        private static IObservable<IEnumerable<Case>> GetCompletionStartedCases(ElmCabinet cabinet, IElmCabinetNotifyOptions options)
        {
            return cabinet.Store.NotifyCompletionStarted(options.CompletionStartedSpecs);
        }

        /// <summary>
        /// Takes CompletionCompletedSpecs, which are separate from the started specs, so each step
        /// matches its own receivers.
        /// </summary>
        private static IObservable<IEnumerable<Case>> GetCompletionCompletedCases(ElmCabinet cabinet, IElmCabinetNotifyOptions options)
        {
            return cabinet.Store.NotifyCompletionCompleted(options.CompletionCompletedSpecs);
        }

        /// <summary>
        /// Resume polling uses its own ResumePollingSpecs, so options set for the other steps
        /// select no receivers here.
        /// </summary>
        private static IObservable<IEnumerable<Case>> GetResumePollingCases(ElmCabinet cabinet, IElmCabinetNotifyOptions options)
        {
            return cabinet.Store.NotifyResumePolling(options.ResumePollingSpecs);
        }
    }
}
