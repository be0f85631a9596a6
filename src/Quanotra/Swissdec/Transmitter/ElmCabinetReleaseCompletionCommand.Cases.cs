using Quanotra.Swissdec.Model;
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public partial class ElmCabinetReleaseCompletionCommand
    {
        /// <summary>
        /// Starts the completion of the receivers that match the specifications and wait for their
        /// completion release, and emits the cases that hold them.
        /// </summary>
        private static IObservable<IEnumerable<Case>> GetReleaseCompletionCases(ElmCabinet cabinet, IElmCabinetReleaseCompletionOptions options)
        {
            return cabinet.Store.StartCompletion(options.CaseReceiverSpecs);
        }
    }
}
