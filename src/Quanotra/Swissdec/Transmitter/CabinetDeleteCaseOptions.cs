/*
 * Parses the delete verb, whose positional argument is the guid of the case, and hands itself to
 * ElmCabinetDeleteCaseCommand with the entity id of the opened cabinet.
 */
using Alririo;

using Mono.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public class CabinetDeleteCaseOptions : CabinetCommandOptions, IElmCabinetDeleteCaseOptions
    {
        internal const string Verb = "delete";

        public CabinetDeleteCaseOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);
            AddStatusOptions();
            AddWaitOption(null);

            Arguments = Parse(args);
        }

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetDeleteCaseCommand(this, cabinet.EntityId);
        }

        /// <summary>
        /// Used only for the usage line; the guid itself stays in Arguments after Parse.
        /// </summary>
        protected override IEnumerable<string> ArgumentPrototypes { get { yield return "CASE-GUID"; } }

        private readonly List<string> receiverSpecs = new List<string>();
    }
}
