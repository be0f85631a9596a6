/*
 * Parses the merge verb: a Swissdec folder as argument, status path and full-status options, run
 * and wait options, and a flag to delete the merged folder, all passed on to
 * ElmCabinetMergeCommand.
 */
using Alririo;

using Mono.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public class CabinetMergeOptions : CabinetCommandOptions, IElmCabinetMergeOptions
    {
        internal const string Verb = "merge";

        public CabinetMergeOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);
            AddStatusPathOption();
            AddFullStatusOption();
            AddRunOption();
            AddWaitOption(null);

            // -d is a flag, so DeleteSource stays false unless it is given.
            OptionSet
                .Add("d|del", "Delete merged swissdec folder", v => DeleteSource = v != null);

            // The result is not assigned here because Parse itself stores it in Arguments.
            Parse(args);
        }

        public bool DeleteSource { get; private set; }

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetMergeCommand(this, cabinet.EntityId);
        }

        protected override IEnumerable<string> ArgumentPrototypes { get { yield return "SWISSDEC-FOLDER"; } }
    }
}
