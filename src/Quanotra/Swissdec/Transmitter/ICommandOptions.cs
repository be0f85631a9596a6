/*
 * Options parsed for one command invocation: context, working directory, verb, the raw command
 * line and its arguments, and flags for help, internal mode and launching a debugger. Implementers
 * show help, create either an ICommand or an IInternalCommand, and wrap an inner message into a
 * parsing error message.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Transmitter
{
	public interface ICommandOptions
	{
		object Context
		{
			get;
		}

		string CurrentWorkingDirectory
		{
			get;
		}

		string CommandVerb
		{
			get;
		}

		IEnumerable<string> CommandLine
		{
			get;
		}

		IEnumerable<string> Arguments
		{
			get;
		}

		bool Help
		{
			get;
		}
		
		bool IsInternal
		{
			get;
		}

		bool LaunchDebugger
		{
			get;
		}

		/// <summary>
		/// What the command's messages start with.
		/// </summary>
		string CommandPrefix
		{
			get;
		}

		void ShowHelp();

		ICommand CreateCommand();

		IInternalCommand CreateInternalCommand();
		
		string CreateParsingErrorMessage(string innerMessage);
	}
}
