using Alririo;

using NDesk.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Options for the "stow" verb, supporting cabinet, status path and full-status options.
    /// </summary>
    public class CabinetStowOptions : CabinetCommandOptions, ICabinetStowOptions
    {
        internal const string Verb = "stow";

        public CabinetStowOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);
            AddStatusPathOption();
            AddFullStatusOption();

            Parse(args);
        }

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenCabinet(CabinetReferenceId);
            return new CabinetStowCommand(this, Context, cabinet.EntityId);
        }
    }
}
