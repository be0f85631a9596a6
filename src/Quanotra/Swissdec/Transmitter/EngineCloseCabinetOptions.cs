/*
 * Parses the close verb, which takes only a cabinet reference id, and builds
 * EngineCloseElmCabinetCommand.
 */
using Alririo;

using Mono.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public class EngineCloseCabinetOptions : CabinetCommandOptions, IEngineCloseCabinetOptions
    {
        internal const string Verb = "close";

        public EngineCloseCabinetOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);

            Arguments = Parse(args);
        }

        public override string      CommandVerb             => Verb;

        public override ICommand CreateCommand()
        {
            // The engine's entity id is passed rather than a cabinet's, and no cabinet is opened
            // first.
            var engine = Application.Current.Engine;
            return new EngineCloseElmCabinetCommand(this, engine.EntityId);
        }
    }
}
