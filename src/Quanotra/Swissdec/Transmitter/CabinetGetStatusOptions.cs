/*
 * Parses the status verb (a cabinet reference id, a status count, a full-status flag and at most
 * one optional output path) and builds ElmCabinetGetStatusCommand for the opened cabinet.
 */
using Alririo;

using Mono.Options;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    public class CabinetGetStatusOptions : CabinetCommandOptions, IElmCabinetGetStatusOptions
    {
        internal const string Verb = "status";

        public CabinetGetStatusOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            AddCabinetReferenceIdOption(null);

            // One status file unless told otherwise: the statuses of cases that are not done would
            // never end.
            StatusCount = 1;
            // StatusCount is set before this option is added and parsed, so a count given on the
            // command line replaces the 1.
            AddStatusCountOption();
            AddFullStatusOption();

            Arguments = Parse(args);

            // Checked first because SingleOrDefault would throw InvalidOperationException on two
            // arguments; this check gives a CommandLineException with usage instead. With no
            // argument, StatusPath is empty.
            if (Arguments.Count() > 1)
            {
                throw new CommandLineException(this, "Too many arguments");
            }

            StatusPath = Arguments.SingleOrDefault() ?? string.Empty;
        }

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetGetStatusCommand(this, cabinet.EntityId);
        }

        protected override IEnumerable<string> ArgumentPrototypes { get { yield return "[OUT-STATUS-FILE]"; } }
    }
}
