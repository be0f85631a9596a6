using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Transmitter.Tests
{
    /// <summary>
    /// The test data files (tests/Transmitter.Tests/Data, found beside this source file) and
    /// temporary folders that are removed again.
    /// </summary>
    internal static class TestData
    {
        /// <summary>
        /// A made-up ELM 4.0 DeclareSalary: three persons, receivers AHV-AVS #AK1 and UVG-LAA #UVG1.
        /// </summary>
        public const string Declaration = "declaration-elm4.xml";

        public static string Folder => Path.Combine(Path.GetDirectoryName(SourceFile()), "Data");

        public static string DeclarationPath => Path.Combine(Folder, Declaration);

        private static string SourceFile([CallerFilePath] string path = null) => path;
    }

    internal sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sd-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public string Combine(params string[] names) => System.IO.Path.Combine(Path, System.IO.Path.Combine(names));

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
