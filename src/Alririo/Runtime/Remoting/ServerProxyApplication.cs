using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using Alririo.ConsoleUI;
using Alririo.Diagnostics;

namespace Alririo.Runtime.Remoting
{
    public class ServerProxyApplication : ServerProxyBinder
    {
        private static class Constants
        {
            /// <summary>
            /// As the first argument, this marks a process as the server; StartServer launches the
            /// server copy with it.
            /// </summary>
            public const string RunAsServerFlag = "!";
        }

        public delegate ICommandLineOptions OptionsFactory(string[] args);

        public delegate void RunProxyHandler(string[] args, ICommandLineOptions options, ServerProxyBinder binder);

        public delegate Action RunServerHandler(string[] args, ICommandLineOptions options, ServerProxyBinder binder);


        public ServerProxyApplication(Channels.ChannelFactory channelFactory)
            : base(channelFactory) {}

        public void Run(string[] args, OptionsFactory optionsFactory, RunServerHandler runAsServer, RunProxyHandler runAsProxy)
        {
            var runAsServerFlag = false;
            // Arguments ["!", "x"] set the flag and leave ["x"] for the options factory and
            // handlers.
            if (args.Length != 0 && args[0] == Constants.RunAsServerFlag)
            {
                runAsServerFlag = true;
                args = args.Skip(1).ToArray();
            }

            ICommandLineOptions options = null;
            options = optionsFactory(args);

            // Exceptions for which IsRemotingException is true are swallowed here, whether they
            // come from the mutex, the choice of action or the action itself.
            try
            {
                bool serverNotRunning;
                Action action;
                // serverNotRunning is true when this call created the mutex named ModuleFullName,
                // which tells whether a server already holds it.
                using (CreateMutex(out serverNotRunning))
                    action = Run(args, options, runAsServer, runAsProxy, runAsServerFlag, serverNotRunning);
                action();
            }
            catch (Exception ex) when (ex.IsRemotingException())
            {
            }
        }

        /// <summary>
        /// The options' internal action wins first. With no server running, the flag makes this
        /// process run as the server; without the flag, it starts a server and runs as proxy. With
        /// a server running, it runs as proxy even when the flag is set.
        /// </summary>
        private Action Run(string[] args, ICommandLineOptions options, RunServerHandler runAsServer, RunProxyHandler runAsProxy, bool runAsServerFlag, bool serverNotRunning)
        {
            var internalAction = options?.GetInternalAction(args, runAsServerFlag, serverNotRunning);
            if (internalAction != null)
                return () => RunInternalAction(internalAction);

            if (serverNotRunning)
                return runAsServerFlag ? RunAsServer(args, runAsServer, options) : (Action)(() => StartServerAndRunAsProxy(args, runAsProxy, options));

            return () => RunAsProxy(args, runAsProxy, options);
        }

        /// <summary>
        /// runAsServer is called now, under the mutex. The returned action disposes the binder
        /// (published object, channels, ready event) before calling the handler's shutdown
        /// delegate.
        /// </summary>
        private Action RunAsServer(string[] args, RunServerHandler runAsServer, ICommandLineOptions options)
        {
            TraceMT.WriteLine(Con.ThickSeparator);
            Action shutdown = null;
            try
            {
                shutdown = runAsServer(args, options, this);
                return () =>
                {
                    Dispose();
                    TraceMT.WriteLine(Con.ThickSeparator);
                    shutdown();
                };
            }
            catch (Exception e)
            {
                // If runAsServer threw, shutdown is still null. The action disposes the binder
                // first, then rethrows the original exception with its stack trace kept by
                // ExceptionDispatchInfo.
                return () =>
                {
                    Dispose();
                    TraceMT.WriteLine(Con.ThickSeparator);
                    shutdown?.Invoke();
                    ExceptionDispatchInfo.Capture(e).Throw();
                };
            }
        }

        private void StartServerAndRunAsProxy(string[] args, RunProxyHandler runAsProxy, ICommandLineOptions options)
        {
            // The server launch is not awaited, so the proxy handler starts at once. Any wait for
            // the server has to happen inside runAsProxy.
            System.Threading.Tasks.Task.Run(() => StartServer());
            RunAsProxy(args, runAsProxy, options);
        }

        /// <summary>
        /// Thin separators are written before and after the proxy handler, even when it throws.
        /// </summary>
        private void RunAsProxy(string[] args, RunProxyHandler runAsProxy, ICommandLineOptions options)
        {
            Con.WriteLine();
            Con.WriteThinSeparator();
            TraceMT.WriteLine(Con.ThinSeparator);
            try
            {
                runAsProxy(args, options, this);
            }
            finally
            {
                TraceMT.WriteLine(Con.ThinSeparator);
                Con.WriteThinSeparator();
            }
        }

        /// <summary>
        /// The mutex is requested as initially owned. mutexCreated reports whether this call
        /// created it.
        /// </summary>
        private IDisposable CreateMutex(out bool mutexCreated) {return new Platform.Mutex(true, ModuleFullName, out mutexCreated);}

        private static void StartServer()
        {
            var applicationLocation = Platform.GetDotNetApplicationLocation();
            var applicationName = Path.GetFileNameWithoutExtension(applicationLocation);
            Con.WriteLine(ConsoleColor.Cyan, applicationName + " -- Starting server...");
            // Relaunches this same application with "!" as its argument, so the new process takes
            // the server branch.
            var startInfo = Platform.CreateDotNetApplicationStartInfo(applicationLocation, Constants.RunAsServerFlag);
            TraceMT.WriteLine("#### ServerProxyApp.StartServer ({0} {1})", startInfo.FileName, startInfo.Arguments);
            startInfo.CreateNoWindow = true;
            // Only the Process object is disposed. The child keeps running and is not waited for.
            using (System.Diagnostics.Process.Start(startInfo)) {}
        }

        private static void RunInternalAction(Action internalAction)
        {
            Con.WriteLine();
            Con.WriteThinSeparator();
            internalAction();
            Con.WriteThinSeparator();
        }
    }
}
