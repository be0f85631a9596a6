using Alririo.ConsoleUI;

using Quanotra.Swissdec.Services;

using NDesk.Options;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Base for all verb options. Each constructor registers its options and then calls Parse, so
    /// the OptionSet must be complete before Parse runs.
    /// </summary>
    public abstract class CommandOptions : ICommandOptions
    {
        protected CommandOptions(object context, string cwd, IEnumerable<string> args)
        {
            Context = context;
            CurrentWorkingDirectory = cwd;
            CommandLine = args;

            // Every verb accepts -h/--help, registered first so it heads the usage listing.
            optionSet = new OptionSet()
            {
                { "h|help", "Show this message", v => Help = v != null }
            };
        }

        public object Context { get; private set; }
        public string CurrentWorkingDirectory { get; private set; }

        public bool Help { get; private set; }

        public virtual bool IsInternal => false;

        public IEnumerable<string> CommandLine { get; private set; }
        public IEnumerable<string> Arguments { get; protected set; }

        public abstract string CommandVerb { get; }

        public void ShowHelp()
        {
            Con.WriteLine(ConsoleColor.Cyan, Application.GetBanner() + GetUsage());
        }

        public virtual ICommand CreateCommand()
        {
            // Verbs with no server-side command inherit this and throw when invoked.
            throw new InvalidOperationException($"Command not binded : '{CommandVerb}'");
        }

        public virtual IInternalCommand CreateInternalCommand()
        {
            throw new InvalidOperationException($"Internal command not binded : '{CommandVerb}'");
        }

        public string CreateParsingErrorMessage(string innerMessage)
        {
            var output = new StringWriter();
            WriteParsingError(innerMessage, output);
            return output.ToString();
        }

        protected OptionSet OptionSet => optionSet;
        protected virtual IEnumerable<string> ArgumentPrototypes => Enumerable.Empty<string>();

        /// <summary>
        /// Parses everything after the first element, which holds the verb, and stores the
        /// positional arguments that remain.
        /// </summary>
        protected IEnumerable<string> Parse(IEnumerable<string> args)
        {
            try
            {
                // NDesk leaves unrecognised "-x" tokens among the extra arguments, so
                // ValidateArguments turns any token starting with "-" into an error.
                return Arguments = ValidateArguments(OptionSet.Parse(args.Skip(1)));
            }
            catch (OptionException e)
            {
                // Wraps NDesk errors, such as a bad enum value or a missing option value, into the
                // tool's own exception.
                throw new CommandLineException(this, e);
            }
        }

        /// <summary>
        /// Prints nothing when Context is null. EIV configurations print the configuration name in
        /// place of a service URL.
        /// </summary>
        protected void ShowSwissdecUrl(Configuration configuration, SwissdecVersion version = SwissdecVersion.V6)
        {
            if (Context != null)
            {
                if (configuration.IsEiv())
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

        /// <summary>
        /// Any positional argument beginning with "-" is treated as an unknown option, so a file
        /// name beginning with "-" cannot be passed.
        /// </summary>
        private IEnumerable<string> ValidateArguments(IEnumerable<string> args)
        {
            args.ForEach(arg =>
            {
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

            // For example, "  sd create [OPTIONS]* IN-DECLARATION-FILE".
            var commandLine = string.Join(" ",
                new[] { "  sd", CommandVerb, "[OPTIONS]*" }.Concat(ArgumentPrototypes));
            output.WriteLine(commandLine);

            output.WriteLine();
            output.WriteLine("Options:");
            output.Write(OptionSet.GetDescription());
        }

        private readonly OptionSet optionSet;
    }
}
