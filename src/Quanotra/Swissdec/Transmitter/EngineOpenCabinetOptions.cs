/*
 * Parses the open verb into the settings for opening a cabinet folder: default case configuration,
 * completion release and result integration modes, status path, run and wait options, and an
 * optional WIPC handle. Defaults are set before the options are added, so the callbacks run by
 * Parse override them. The configuration is collected in a local and turned into
 * DefaultCaseSettings, with no polling kinds, only after Parse. The command is addressed to the
 * engine's entity id.
 */
using Alririo;

using Quanotra.Swissdec.Services;

using Mono.Options;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Concurrency;

namespace Quanotra.Swissdec.Transmitter
{
    public class EngineOpenCabinetOptions : CabinetCommandOptions, IEngineOpenElmCabinetOptions
    {
        internal const string Verb = "open";

        public EngineOpenCabinetOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            // RefappsStable equals Debug, the configuration used when -p is absent.
            Configuration configuration = (Configuration)CFG.RefappsStable;

            CompletionKind = CompletionKind.Auto;
            ResultIntegrationServiceKind = ResultIntegrationServiceKind.Auto;

            // The client is internal with a zero handle by default; --hwnd changes only the
            // handle, never ClientKind.
            ClientKind = ClientKind.Internal;
            ClientWipcHandle = IntPtr.Zero;

            // The value is read as hexadecimal without a 0x prefix, so "1A2B" gives 6699; more
            // than eight hex digits overflow int.
            OptionSet
                .Add("hwnd=", "WIPC handle", v => ClientWipcHandle = new IntPtr(int.Parse(v, NumberStyles.HexNumber)));

            AddCabinetReferenceIdOption(null);

            // The names are those of CFG, and ToConfiguration refuses DebugPatch and ReleaseTest
            // with ArgumentOutOfRangeException.
            OptionSet
                .Add<CFG>("p|piv=", "Default PIV configuration (debug, release, showcase, debugnext, debugpatch, distributorstable, distributornext)",
                    v => configuration = v.ToConfiguration());

            AddStatusPathOption();

            // These cr and ri options belong to this verb's own OptionSet, so they do not clash
            // with the notify verb's ri.
            OptionSet
                .Add<CompletionKind>("cr=", "Completion release mode (manual, auto)", v => CompletionKind = v)
                .Add<ResultIntegrationServiceKind>("ri=", "Result integration mode (auto, manual)", v => ResultIntegrationServiceKind = v);

            AddRunOption();
            AddWaitOption(null);

            Arguments = Parse(args);

            DefaultCaseSettings = new CaseSettings(configuration, null, null);
            ShowSwissdecUrl(configuration);
        }

        /// <summary>
        /// These are fixed values that no option sets; Scheduler is the Rx task-pool scheduler.
        /// </summary>
        public bool                                     InstantiateCantonsOfTaxation    => true;
        public CaseSettings                             DefaultCaseSettings             { get; }
        public CompletionKind                           CompletionKind                  { get; private set; }
        public ResultIntegrationServiceKind             ResultIntegrationServiceKind    { get; private set; }
        public ClientKind                               ClientKind                      { get; private set; }
        public IntPtr                                   ClientWipcHandle                { get; private set; }
        public ConsumerKind                             ConsumerKind                    => ConsumerKind.Elm;
        public Uri                                      ConsumerUri                     => null;
        public IScheduler                               Scheduler     => TaskPoolScheduler.Default;

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            // The command is built against the engine, with no cabinet opened beforehand.
            return new EngineOpenElmCabinetCommand(this, Application.Current.Engine.EntityId);
        }

        protected override IEnumerable<string> ArgumentPrototypes { get { yield return "CAB-FOLDER"; } }
    }
}
