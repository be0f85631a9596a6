/*
 * Parses the run verb (cabinet reference id, status options and a wait option) and hands itself to
 * ElmCabinetCompleteCommand with the entity id of the opened cabinet.
 */
using Alririo;

using Quanotra.Swissdec.Services;

using Mono.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public class CabinetCompleteOptions : CabinetCommandOptions, IElmCabinetRunOptions
    {
        internal const string Verb = "run";

        public CabinetCompleteOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);
            AddStatusOptions();
            AddWaitOption(null);

            // Run is set only after parsing, and this verb adds no run option, so no command line
            // can turn it off.
            Arguments = Parse(args);

            // The run verb always runs the cases.
            Run = true;
        }

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetCompleteCommand(this, cabinet.EntityId);
        }
    }
}
