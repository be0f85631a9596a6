using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Transmitter.Tests
{
    /// <summary>
    /// What the sd tests read back from a cabinet folder, and waiting for what sd does in the
    /// background after a command was forwarded to the server.
    /// </summary>
    internal static class Cabinets
    {
        /// <summary>
        /// A made-up ELM 4.0 DeclareSalary for receivers AHV-AVS #AK1 and Tax (not by the
        /// distributor; neither needs a completion, so a run completes the case): persons 1 and 2
        /// with tax salaries, person 3 without.
        /// </summary>
        public static string AhvTaxDeclarationPath => Path.Combine(TestData.Folder, "declaration-ahv-tax.xml");

        /// <summary>
        /// Person 1 of <see cref="AhvTaxDeclarationPath"/> alone.
        /// </summary>
        public static string SinglePersonDeclarationPath => Path.Combine(TestData.Folder, "declaration-single-tax.xml");

        /// <summary>
        /// The case manifest (cm.json) of a case folder.
        /// </summary>
        public static JObject Manifest(string caseFolder) => JObject.Parse(File.ReadAllText(Path.Combine(caseFolder, "cm.json")));

        public static bool Until(Func<bool> condition, int seconds = 30)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }
    }

    /// <summary>
    /// One sd server shared by the tests of a class that don't start or stop servers themselves;
    /// each test opens its own cabinets in it under names from <see cref="NewCabinet"/>.
    /// </summary>
    public sealed class SdServer : IDisposable
    {
        public Sd Sd { get; } = new Sd();

        /// <summary>
        /// A cabinet reference id not used before in this server, also the name of its folder.
        /// </summary>
        public string NewCabinet() => "c" + Interlocked.Increment(ref count);

        public void Dispose() => Sd.Dispose();

        private int count;
    }
}
