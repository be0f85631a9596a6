/*
 * Parses the notify verb into four lists of case-and-receiver specs, one for each notification its
 * option names: result integrated, completion release started, completion release completed and
 * resume polling. Each option may be repeated, and every occurrence is appended in command-line
 * order. ElmCabinetNotifyCommand receives these options with the opened cabinet's entity id, and
 * the lists are exposed through four read-only properties.
 */
using Alririo;

using Mono.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public class CabinetNotifyOptions : CabinetCommandOptions, IElmCabinetNotifyOptions
    {
        internal const string Verb = "notify";

        public CabinetNotifyOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);
            AddStatusPathOption();
            AddFullStatusOption();

            // Every spec takes the form shown in the help, such as "active/1:avs": a case (its
            // folder path with '/', which matches on every platform, or its guid) and a receiver.
            OptionSet
                .Add("ri=",
                    "Result integrated specifications\n" +
                    "Exemple: --ri=active/1:avs",
                    v => resultIntegratedSpecs.Add(v))
                .Add("crs=",
                    "Completion release started   specifications\n" +
                    "Exemple: --crs=active/1:avs",
                    v => completionStartedSpecs.Add(v))
                .Add("crc=",
                    "Completion release completed specifications\n" +
                    "Exemple: --crc=active/1:avs",
                    v => completionCompletedSpecs.Add(v))
                .Add("rsm=",
                    "Resume polling\n" +
                    "Exemple: --rsm=active/1:avs",
                    v => resumePollingSpecs.Add(v));

            // Runs after all four options are added, so none of them is left over as unknown.
            Parse(args);
        }

        /// <summary>
        /// Each property exposes the list its option fills; an option that is not given leaves its
        /// list empty, never null.
        /// </summary>
        public IEnumerable<string> ResultIntegratedSpecs => resultIntegratedSpecs;
        public IEnumerable<string> CompletionStartedSpecs => completionStartedSpecs;
        public IEnumerable<string> CompletionCompletedSpecs => completionCompletedSpecs;
        public IEnumerable<string> ResumePollingSpecs => resumePollingSpecs;

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetNotifyCommand(this, cabinet.EntityId);
        }

        /// <summary>
        /// Filled only by the option callbacks during Parse.
        /// </summary>
        private readonly List<string> resultIntegratedSpecs     = new List<string>();
        private readonly List<string> completionStartedSpecs    = new List<string>();
        private readonly List<string> completionCompletedSpecs  = new List<string>();
        private readonly List<string> resumePollingSpecs        = new List<string>();
    }
}
