using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Alririo
{
    /// <summary>
    /// What the program needs to know of the machine it runs on. The server lock and the server-ready
    /// signal are locked files in the temporary folder: a named mutex or event is not shared between
    /// processes under Mono, and the system frees a file lock when its process ends.
    /// </summary>
    public static class Platform
    {
        public static bool Mono => Type.GetType("Mono.Runtime") != null;

        public static bool WinNT => Environment.OSVersion.Platform == PlatformID.Win32NT;

        public static bool VistaAndHigher => WinNT && Environment.OSVersion.Version.Major >= 6;

        public static string GetDotNetApplicationLocation() {return Assembly.GetEntryAssembly().Location;}

        /// <summary>
        /// Under Mono the assembly runs through the mono launcher; its output goes to a log file beside
        /// the lock files, so that the started process does not hold the caller's console open.
        /// </summary>
        public static ProcessStartInfo CreateDotNetApplicationStartInfo(string location, string arguments)
        {
            if (!Mono || WinNT)
                return new ProcessStartInfo(location, arguments) { UseShellExecute = false };

            var log = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(location) + ".log");
            return new ProcessStartInfo("/bin/sh", $"-c \"exec mono '{location}' {arguments} </dev/null >>'{log}' 2>&1\"") { UseShellExecute = false };
        }

        /// <summary>
        /// Held from its creation until it is disposed; createdNew tells whether this process got it.
        /// </summary>
        public sealed class Mutex : IDisposable
        {
            private readonly FileStream lockFile;

            public Mutex(bool initiallyOwned, string name, out bool createdNew)
            {
                lockFile = TryLock(name + ".lock");
                createdNew = lockFile != null;
            }

            public void Dispose() {lockFile?.Dispose();}
        }

        /// <summary>
        /// Set by the process that is ready and held until it is disposed; WaitOne in another process
        /// returns true as soon as it is set.
        /// </summary>
        public sealed class ReadyEvent : IDisposable
        {
            private readonly string name;
            private FileStream lockFile;

            public ReadyEvent(string name) {this.name = name;}

            public void Set() {lockFile = lockFile ?? TryLock(name);}

            public bool WaitOne(TimeSpan timeout)
            {
                var watch = Stopwatch.StartNew();
                while (true)
                {
                    using (var probe = TryLock(name))
                        if (probe == null)
                            return true;

                    if (timeout != Timeout.InfiniteTimeSpan && watch.Elapsed > timeout)
                        return false;
                    Thread.Sleep(50);
                }
            }

            public void Dispose() {lockFile?.Dispose();}
        }

        private static FileStream TryLock(string name)
        {
            var stream = new FileStream(Path.Combine(Path.GetTempPath(), name), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            try
            {
                stream.Lock(0, 1);
                return stream;
            }
            catch (IOException)
            {
                stream.Dispose();
                return null;
            }
        }
    }
}
