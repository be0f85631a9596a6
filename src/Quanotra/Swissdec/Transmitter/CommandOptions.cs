/*
 * Turns an sd command line into a CommandOptions object and holds the parsing and usage logic
 * every verb shares. Create strips an optional leading --cwd= argument and looks the first
 * argument up in the verb table. It then runs that verb's constructor, which adds its options
 * after -h and calls Parse. Parse skips the verb, lets Mono.Options consume the known options and
 * rejects any leftover still starting with '-'. GetInternalAction then decides whether help or an
 * internal command runs in the client, and CreateCommand builds the command otherwise.
 */
using Alririo.ConsoleUI;
using Alririo.Runtime.Remoting;

using Quanotra.Swissdec.Services;

using Mono.Options;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    public abstract class CommandOptions : ICommandOptions, ICommandLineOptions
    {
        protected CommandOptions(object context, string cwd, IEnumerable<string> args)
        {
            Context = context;
            CurrentWorkingDirectory = cwd;
            CommandLine = args;

            // The help option is added before any subclass option, so every verb accepts -h and
            // lists it first in its usage.
            optionSet = new OptionSet()
            {
                { "h|help", "Show this message", v => Help = v != null }
            };
        }

        /// <summary>
        /// The verbs of sd, each with the options class that parses it.
        /// </summary>
        private static readonly Dictionary<string, Func<object, string, IEnumerable<string>, CommandOptions>> Verbs =
            new Dictionary<string, Func<object, string, IEnumerable<string>, CommandOptions>>
            {
                { EngineOpenCabinetOptions.Verb,            (context, cwd, args) => new EngineOpenCabinetOptions(context, cwd, args) },
                { EngineCloseCabinetOptions.Verb,           (context, cwd, args) => new EngineCloseCabinetOptions(context, cwd, args) },
                { CabinetCreateCaseOptions.Verb,            (context, cwd, args) => new CabinetCreateCaseOptions(context, cwd, args) },
                { CabinetDeleteCaseOptions.Verb,            (context, cwd, args) => new CabinetDeleteCaseOptions(context, cwd, args) },
                { CabinetStowOptions.Verb,                  (context, cwd, args) => new CabinetStowOptions(context, cwd, args) },
                { CabinetCompleteOptions.Verb,              (context, cwd, args) => new CabinetCompleteOptions(context, cwd, args) },
                { CabinetGetStatusOptions.Verb,             (context, cwd, args) => new CabinetGetStatusOptions(context, cwd, args) },
                { CabinetLogOptions.Verb,                   (context, cwd, args) => new CabinetLogOptions(context, cwd, args) },
                { CabinetMergeOptions.Verb,                 (context, cwd, args) => new CabinetMergeOptions(context, cwd, args) },
                { CabinetNotifyOptions.Verb,                (context, cwd, args) => new CabinetNotifyOptions(context, cwd, args) },
                { CabinetReleaseCompletionOptions.Verb,     (context, cwd, args) => new CabinetReleaseCompletionOptions(context, cwd, args) },
                { BarCode2DOptions.Verb,                    (context, cwd, args) => new BarCode2DOptions(context, cwd, args) },
            };

        /// <summary>
        /// The options of a command line as the client parses it, before it reaches the server.
        /// </summary>
        public static ICommandLineOptions CreateCommandLineOptions(string[] args)
        {
            // A null context keeps ShowSwissdecUrl silent here, and the working directory is the
            // client's own.
            return Create(null, Directory.GetCurrentDirectory(), args);
        }

        /// <summary>
        /// The options of a command line as the server receives it: the client's working directory
        /// comes first, as "--cwd=...".
        /// </summary>
        public static CommandOptions Create(object context, string[] args)
        {
            const string cwdPrefix = "--cwd=";
            // Only the first argument is read for the directory: with ["--cwd=C:\w", "status",
            // "out.xml"], cwd becomes C:\w. Without the prefix, the current directory of this
            // process is used.
            var cwd = args.Length != 0 && args[0].StartsWith(cwdPrefix) ? args[0].Substring(cwdPrefix.Length) : Directory.GetCurrentDirectory();
            // SkipWhile drops every leading --cwd= argument so the verb is first again, as the
            // private Create and Parse expect.
            return Create(context, cwd, args.SkipWhile(arg => arg.StartsWith(cwdPrefix)).ToArray());
        }

        private static CommandOptions Create(object context, string cwd, string[] args)
        {
            // With no verb, GeneralOptions sets Help, so the usage that lists the verbs is shown.
            if (args.Length == 0)
                return new GeneralOptions(context, cwd, args);

            Func<object, string, IEnumerable<string>, CommandOptions> factory;
            // The dictionary uses its default comparer, so verbs are case-sensitive and "Status"
            // is unknown. The error carries a GeneralOptions so its usage lists the known verbs.
            if (!Verbs.TryGetValue(args[0], out factory))
                throw new CommandLineException(new GeneralOptions(context, cwd, args), $"unknown verb '{args[0]}'");

            // The whole array, verb included, is passed on; Parse skips the verb later.
            return factory(context, cwd, args);
        }

        /// <summary>
        /// Help and internal commands run in the client; the server runs none.
        /// </summary>
        public Action GetInternalAction(string[] args, bool runAsServer, bool serverNotRunning)
        {
            // Checked first, so on the server nothing runs here, not even help.
            if (runAsServer)
                return null;
            // Help comes before an internal command, so barcode with -h and no cabinet id only
            // shows usage.
            if (Help)
                return ShowHelp;
            if (IsInternal)
                return () => CreateInternalCommand().Execute();
            return null;
        }

        public object Context { get; private set; }
        public string CurrentWorkingDirectory { get; private set; }

        public bool Help { get; private set; }

        public virtual bool IsInternal => false;

        public bool LaunchDebugger { get; }

        public string CommandPrefix => CommandVerb;

        public IEnumerable<string> CommandLine { get; private set; }
        public IEnumerable<string> Arguments { get; protected set; }

        public abstract string CommandVerb { get; }

        public void ShowHelp()
        {
            Con.WriteLine(ConsoleColor.Cyan, Application.GetBanner() + GetUsage());
        }

        /// <summary>
        /// Each verb overrides this; GeneralOptions does not, so calling it there throws.
        /// </summary>
        public virtual ICommand CreateCommand()
        {
            throw new InvalidOperationException($"Command not binded : '{CommandVerb}'");
        }

        public virtual IInternalCommand CreateInternalCommand()
        {
            throw new InvalidOperationException($"Internal command not binded : '{CommandVerb}'");
        }

        /// <summary>
        /// The error text is the message, a blank line, then this verb's usage.
        /// </summary>
        public string CreateParsingErrorMessage(string innerMessage)
        {
            var output = new StringWriter();
            WriteParsingError(innerMessage, output);
            return output.ToString();
        }

        protected OptionSet OptionSet => optionSet;
        protected virtual IEnumerable<string> ArgumentPrototypes => Enumerable.Empty<string>();

        /// <summary>
        /// Subclasses call this once, after adding all their options; it also sets Arguments, so
        /// its result may be ignored.
        /// </summary>
        protected IEnumerable<string> Parse(IEnumerable<string> args)
        {
            try
            {
                // Skip(1) drops the verb; OptionSet.Parse runs the option callbacks and returns
                // what it did not recognise.
                return Arguments = ValidateArguments(OptionSet.Parse(args.Skip(1)));
            }
            catch (OptionException e)
            {
                // Mono.Options errors, such as a missing value or one that fails conversion,
                // become a CommandLineException carrying this options object.
                throw new CommandLineException(this, e);
            }
        }

        /// <summary>
        /// Prints only when a context was given. EIV configurations show the configuration name,
        /// and the others show the service URL for the version, which is V4 unless another is
        /// passed.
        /// </summary>
        protected void ShowSwissdecUrl(Configuration configuration, SwissdecVersion version = SwissdecVersion.V4)
        {
            if (Context != null)
            {
                if (configuration.IsElmEiv())
                {
                    Con.WriteLine(ConsoleColor.Green, $"{CommandVerb} -- {configuration}");
                }
                else
                {
                    var url = PivServiceAddressRepository.GetUrl(configuration, version);
                    Con.WriteLine(ConsoleColor.Green, $"{CommandVerb} -- {url}");
                }
            }
        }

        private IEnumerable<string> ValidateArguments(IEnumerable<string> args)
        {
            args.ForEach(arg =>
            {
                // Any leftover starting with '-', a lone '-' or a negative number included, counts
                // as an unknown option.
                if (arg.StartsWith("-"))
                {
                    throw new CommandLineException(this, "unknown option " + arg);
                }
            });

            return args;
        }

        private string GetUsage()
        {
            var output = new StringWriter();
            WriteUsage(output);
            return output.ToString();
        }

        private void WriteParsingError(string message, TextWriter output)
        {
            output.WriteLine(message);
            output.WriteLine();

            WriteUsage(output);
        }

        private void WriteUsage(TextWriter output)
        {
            output.WriteLine("Usage:");

            // For the status verb this gives "  sd status [OPTIONS]* [OUT-STATUS-FILE]".
            var commandLine = string.Join(" ",
                new[] { "  sd", CommandVerb, "[OPTIONS]*" }.Concat(ArgumentPrototypes));
            output.WriteLine(commandLine);

            output.WriteLine();
            output.WriteLine("Options:");
            output.Write(OptionSet.GetDescription());
        }

        private readonly OptionSet optionSet;

        /// <summary>
        /// sd without a verb, or with one it does not know: the usage lists the verbs.
        /// </summary>
        private sealed class GeneralOptions : CommandOptions
        {
            public GeneralOptions(object context, string cwd, IEnumerable<string> args)
                : base(context, cwd, args)
            {
                // Help is always set, so in the client GetInternalAction returns ShowHelp.
                Help = true;
            }

            /// <summary>
            /// Every verb key, joined with '|', takes the place of a single verb in the usage line.
            /// </summary>
            public override string CommandVerb => string.Join("|", Verbs.Keys);
        }
    }

    public static class OptionSetExtensions
    {
        /// <summary>
        /// Captures WriteOptionDescriptions in a string for WriteUsage.
        /// </summary>
        public static string GetDescription(this OptionSet self)
        {
            var output = new StringWriter();
            self.WriteOptionDescriptions(output);
            return output.ToString();
        }
    }
}
