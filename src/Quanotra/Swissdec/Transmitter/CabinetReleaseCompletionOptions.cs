/*
 * Parses the release verb (receiver specs of the cases to release, plus status path and
 * full-status options) and builds ElmCabinetReleaseCompletionCommand for the opened cabinet.
 */
using Alririo;

using Quanotra.Swissdec.Services;

using Mono.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public class CabinetReleaseCompletionOptions : CabinetCommandOptions, IElmCabinetReleaseCompletionOptions
    {
        internal const string Verb = "release";

        public CabinetReleaseCompletionOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);

            // -r may be repeated; each value, in the case:receiver form of the example, is
            // appended to caseReceiverSpecs, which stays empty if none is given.
            OptionSet
                .Add("r|rcv=", 
                    "Case receiver specifications\n" +
                    "Exemple: --rcv=active/1:avs",
                    v => caseReceiverSpecs.Add(v));

            AddStatusPathOption();
            AddFullStatusOption();

            Parse(args);
        }

        public IEnumerable<string> CaseReceiverSpecs => caseReceiverSpecs;

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetReleaseCompletionCommand(this, cabinet.EntityId);
        }

        private readonly List<string> caseReceiverSpecs = new List<string>();
    }
}
