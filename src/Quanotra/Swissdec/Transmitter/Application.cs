using Alririo.ConsoleUI;
using Alririo.Runtime.Remoting;
using Quanotra.Swissdec.Services;
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Threading;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// The program. The first sd call finds no server: it starts "sd !" as the server in the
    /// background and acts as its client; later calls are clients of the running server. The server
    /// holds the one Application, which runs the commands the clients send until it is told to exit.
    /// </summary>
    public class Application : RemoteObject, IApplication, IDisposable
    {
        public static int Main(string[] args)
        {
            try
            {
                using (var application = new TransmitterApplication())
                    application.Run(args, CommandOptions.CreateCommandLineOptions, RunAsServer, RunAsProxy);
            }
            catch (CommandLineException e)
            {
                Con.WriteLine(ConsoleColor.Red, $"sd -- ERROR: {e.Message}");
                Environment.ExitCode = -1;
            }
            catch (Exception e)
            {
                // A command that runs in the client fails here.
                Con.WriteLine(ConsoleColor.Red, $"sd -- ERROR: {e}");
                Environment.ExitCode = -1;
            }

            return Environment.ExitCode;
        }

        public Application(Uri uri)
        {
            Current = this;
            Uri = uri;
            EventBus = new EventBus();
            commandBus = new CommandBus(EventBus);
            Engine = new Engine(this, new SwissdecServicesRepositories(), commandBus, TaskPoolScheduler.Default);
        }

        /// <summary>
        /// The application of the server process.
        /// </summary>
        public static Application Current { get; private set; }

        public Engine Engine { get; }

        public IEventBus EventBus { get; }

        public Uri Uri { get; }

        public static string GetBanner()
        {
            var assembly = typeof(Application).Assembly;
            var product = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
            return $"{product} {Alririo.AppEx.ProductVersion}{Environment.NewLine}";
        }

        /// <summary>
        /// Builds the command of a client's command line and hands it to the command bus; a command
        /// line that builds no command reaches the client as an error event.
        /// </summary>
        public void ExecuteCommand(object context, string[] args)
        {
            try
            {
                commandBus.OnNext(CommandOptions.Create(context, args).CreateCommand());
            }
            catch (Exception e)
            {
                EventBus.OnNext(new CommandException(args.Skip(1).FirstOrDefault(), context, Guid.NewGuid(), e));
            }
        }

        public void Run() {exited.WaitOne();}

        public void Exit() {exited.Set();}

        public void Dispose()
        {
            Engine.Dispose();
            commandBus.Dispose();
            EventBus.Dispose();
        }

        private static Action RunAsServer(string[] args, ICommandLineOptions options, ServerProxyBinder binder)
        {
            var application = new Application(new Uri(binder.Url));
            binder.Publish(application);
            application.Run();
            return application.Dispose;
        }

        private static void RunAsProxy(string[] args, ICommandLineOptions options, ServerProxyBinder binder)
        {
            using (var proxy = new Proxy.ProxyApp())
                proxy.Run(binder, null, args);
        }

        private readonly CommandBus commandBus;
        private readonly ManualResetEvent exited = new ManualResetEvent(false);
    }
}
