/*
 * Parses the stow verb (cabinet reference id, status path and full-status options) and builds
 * ElmCabinetStowCommand for the opened cabinet.
 */
using Alririo;

using Mono.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public class CabinetStowOptions : CabinetCommandOptions, IElmCabinetStowOptions
    {
        internal const string Verb = "stow";

        public CabinetStowOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);
            AddStatusPathOption();
            AddFullStatusOption();

            // Parse stores the leftover arguments in Arguments itself.
            Parse(args);
        }

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetStowCommand(this, cabinet.EntityId);
        }
    }
}
