using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Base for the verbs that work on an open cabinet: the cabinet reference id, the status files
    /// the command writes, and whether it runs the cases and waits for them. Each verb registers the
    /// options it accepts before it parses.
    /// </summary>
    public abstract class CabinetCommandOptions : CommandOptions, IElmCabinetCommandOptions
    {
        protected CabinetCommandOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
        }

        public string CabinetReferenceId { get; private set; }

        /// <summary>
        /// Null writes no status file; empty writes it into the default folder.
        /// </summary>
        public string StatusPath { get; protected set; }

        /// <summary>
        /// Below 1, every status is written.
        /// </summary>
        public int StatusCount { get; protected set; }

        public bool FullStatus { get; private set; }

        public bool Run { get; protected set; }

        public bool Wait { get; private set; }

        protected void AddCabinetReferenceIdOption(string prefix)
        {
            OptionSet.Add("cab=", Describe(prefix, "Cabinet reference ID"), v => CabinetReferenceId = v);
        }

        protected void AddStatusPathOption()
        {
            OptionSet.Add("s|status:", "Status file or folder (default: the cabinet folder)", v => StatusPath = v ?? string.Empty);
        }

        protected void AddStatusCountOption()
        {
            OptionSet.Add<int>("n|count=", "Number of status files to write (default: all)", v => StatusCount = v);
        }

        protected void AddFullStatusOption()
        {
            OptionSet.Add("full", "Full status instead of the changes", v => FullStatus = v != null);
        }

        protected void AddStatusOptions()
        {
            AddStatusPathOption();
            AddStatusCountOption();
            AddFullStatusOption();
        }

        protected void AddRunOption()
        {
            OptionSet.Add("run", "Run the cases", v => Run = v != null);
        }

        protected void AddWaitOption(string prefix)
        {
            OptionSet.Add("w|wait", Describe(prefix, "Wait until the cases are done"), v => Wait = v != null);
        }

        private static string Describe(string prefix, string description)
        {
            return prefix == null ? description : prefix + " " + description;
        }
    }
}
