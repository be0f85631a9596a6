/*
 * Parses the log verb, which takes only a cabinet reference id, and runs ElmCabinetLogCommand
 * against the entity id of the cabinet it opens.
 */
using Alririo;

using Mono.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public class CabinetLogOptions : CabinetCommandOptions, IElmCabinetLogOptions
    {
        internal const string Verb = "log";

        public CabinetLogOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);

            Arguments = Parse(args);
        }

        public override string CommandVerb => Verb;

        /// <summary>
        /// The cabinet is opened when the command is built, not while the options are parsed.
        /// </summary>
        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetLogCommand(this, cabinet.EntityId);
        }
    }
}
