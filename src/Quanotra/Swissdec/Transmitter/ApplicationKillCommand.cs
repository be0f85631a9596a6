/*
 * Kills every other running process that has the current process's module name and the same
 * company name in its file version info, and prints a yellow console line for each one before
 * killing it.
 */
using Alririo;
using Alririo.ConsoleUI;
using Alririo.Linq;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

using static Alririo.ConsoleUI.Con;

namespace Quanotra.Swissdec.Transmitter
{
    public class ApplicationKillCommand : InternalCommand
    {
        public ApplicationKillCommand(IApplicationKillOptions options)
            : base(options)
        {
        }

        public override void Execute()
        {
            var currentProcess = Process.GetCurrentProcess();

            // The current process is removed by comparing process IDs, so the command does not
            // kill itself. The company check spares unrelated programs that share the file name.
            Process.GetProcessesByName(Path.GetFileNameWithoutExtension(currentProcess.MainModule.ModuleName))
                .Trace("kill process", p => p.MainModule.FileName)
                .Except(EnumerableEx.Return(currentProcess), p => p.Id)
                .Where(p => p.MainModule.FileVersionInfo.CompanyName == currentProcess.MainModule.FileVersionInfo.CompanyName)
                .ForEach
                (
                    p =>
                    {
                        WriteLine(ConsoleColor.Yellow, $"{Options.CommandPrefix} -- {p.MainModule.ModuleName} (PID = {p.Id}).");
                        p.Kill();
                    }
                );
        }
    }
}
