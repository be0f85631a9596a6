using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// The stand-in Swissdec distributor (stubs/Distributor), started once for the tests of the
    /// "sd" collection on the port of the service addresses, and stopped after them.
    /// </summary>
    public sealed class Distributor : IDisposable
    {
        public Distributor()
        {
            var root = Path.GetFullPath(Path.Combine(TestData.Folder, "..", "..", ".."));
            var startInfo = new ProcessStartInfo("sh", "\"" + Path.Combine(root, "stubs", "Distributor", "run.sh") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            startInfo.EnvironmentVariables["DISTRIBUTOR_OUT"] = Path.Combine(Path.GetTempPath(), "sd-tests-distributor");
            using (var process = Process.Start(startInfo))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                if (int.TryParse(output, out var id))
                    processId = id;
                else if (!Listening())
                    throw new InvalidOperationException("The stand-in distributor did not start: " + error.Result);
            }
        }

        /// <summary>
        /// One is already there (started by hand): the tests use it and leave it running.
        /// </summary>
        private static bool Listening()
        {
            try
            {
                using (new System.Net.Sockets.TcpClient("localhost", 8731))
                    return true;
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (processId != 0)
                try { Process.GetProcessById(processId).Kill(); } catch (ArgumentException) { }
        }

        private readonly int processId;
    }

    [CollectionDefinition("sd")]
    public class SdCollection : ICollectionFixture<Distributor>
    {
    }
}
