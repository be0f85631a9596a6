/*
 * Parses the create verb into what ElmCabinetCreateCaseCommand needs to make a case: receiver
 * specs, an optional case to substitute, a test flag and the case settings. Configuration, polling
 * strategy and polling rate are collected in locals by the option callbacks. They are combined
 * into CaseSettings only after Parse, when all three are known. The chosen configuration is then
 * echoed through ShowSwissdecUrl.
 */
using Alririo;

using Quanotra.Swissdec.Services;

using Mono.Options;

using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    public class CabinetCreateCaseOptions : CabinetCommandOptions, IElmCabinetCreateCaseOptions
    {
        internal const string Verb = "create";

        public CabinetCreateCaseOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            // RefappsStable equals Debug, so Debug is used when -f is absent.
            Configuration configuration = (Configuration)CFG.RefappsStable;
            // Both stay null when -p or -k is absent, and CaseSettings then receives null.
            PollingStrategyKind? pollingStrategyKind = default;
            PollingRateKind? pollingRateKind = default;

            AddCabinetReferenceIdOption(null);

            // The enum options take a name of CFG, PSK or PRK, so aliases such as p and Pause both
            // give 1. Values for -f pass through ToConfiguration, which refuses DebugPatch and
            // ReleaseTest. -c has an optional value: -c alone stores an empty string, and leaving
            // it out keeps null. TestCase stays null unless -t is given, and -t- stores false.
            OptionSet
                .Add<CFG>("f|cfg=", "Case configuration (debug, release, eiv, eivPlain, showcase, debugnext, debugpatch, distributorstable, distributornext)",
                    v => configuration = v.ToConfiguration())
                .Add("r|rcv=", "Receiver specifications", v => receiverSpecs.Add(v))
                //  AVS -->
                .Add("c|csub:", "Case to substitute (AVS mutations)", v => CaseToSubstituteSpec = v ?? string.Empty)
                .Add("t|test", "Test case", v => TestCase = v != null)
                .Add<PSK>("p|poll=", "Polling strategy (p[ause], e[rror]) on timeout", v => pollingStrategyKind = (PollingStrategyKind)v)
                .Add<PRK>("k|rate=", "Polling rate (s[tandard], f[ast])", v => pollingRateKind = (PollingRateKind)v);

            AddStatusOptions();
            AddRunOption();
            AddWaitOption(null);

            Arguments = Parse(args);

            CaseSettings = new CaseSettings(configuration, pollingStrategyKind, pollingRateKind);
            ShowSwissdecUrl(configuration);
        }

        public IEnumerable<string>      ReceiverSpecs           => receiverSpecs;
        public string                   CaseToSubstituteSpec    { get; private set; }
        public CaseSettings             CaseSettings            { get; private set; }
        public bool?                    TestCase                { get; private set; }

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetCreateCaseCommand(this, cabinet.EntityId);
        }

        protected override IEnumerable<string> ArgumentPrototypes { get { yield return "IN-DECLARATION-FILE"; } }

        private readonly List<string> receiverSpecs = new List<string>();

        /// <summary>
        /// Command-line names for the polling strategy; the number, not the name, is cast to
        /// PollingStrategyKind. PauseOnTimeout, P and Pause are 1, and ErrorOnTimeout, E and Error
        /// are 2.
        /// </summary>
        private enum PSK
        {
            None,
            PauseOnTimeout,     P = 1, Pause = 1,
            ErrorOnTimeout,     E = 2, Error = 2,
        }

        /// <summary>
        /// Polling rate names: Fast and F are 1, Standard and S are 2, and the number is cast to
        /// PollingRateKind.
        /// </summary>
        private enum PRK
        {
            None,
            Fast,               F = 1,
            Standard,           S = 2,
        }
    }
}
