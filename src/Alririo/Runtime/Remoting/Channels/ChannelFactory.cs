/*
 * Builds .NET Remoting channels and tracks them so that they can be torn down together. The names
 * come from the service name, the version and the process session id: on Mono the version gets
 * ".mono" added, so "Svc", "1.0", session 1 and module "Core" give ServiceFullName
 * "Svc-1.0.mono-1" and ModuleFullName "Svc-1.0.mono-1-Core". Subclasses register each channel they
 * create and pass its unregistration to DeferDispose. Dispose runs all of those steps once.
 */
using System;
using System.Diagnostics;
using System.Reactive.Disposables;
using System.Runtime.Remoting.Channels;
using Alririo.Diagnostics;

namespace Alririo.Runtime.Remoting.Channels
{
    public abstract class ChannelFactory : IDisposable
    {
        /// <summary>
        /// Holds the teardown steps passed to DeferDispose, including the unregistration of
        /// channels made by subclasses.
        /// </summary>
        private readonly CompositeDisposable disposable = new CompositeDisposable();

        protected ChannelFactory(string serviceName, string serviceVersion, string moduleName)
        {
            ServiceName = serviceName;
            ModuleName = moduleName;
            ServiceVersion = Platform.Mono ? serviceVersion + ".mono" : serviceVersion;
        }

        public string ServiceName { get; }

        public string ServiceVersion { get; }

        public string ModuleName { get; }

        public string ServiceFullName => $"{ServiceName}-{ServiceVersion}-{SessionId}";

        public string ModuleFullName => ServiceFullName + "-" + ModuleName;

        public abstract string ModuleUri { get; }

        public abstract string Url { get; }

        public void Dispose()
        {
            // A second Dispose returns here, so the trace line is written and the steps run only
            // once.
            if (disposable.IsDisposed)
                return;

            TraceMT.WriteLine("#### ChannelFactory[" + ModuleFullName + "].Dispose()");
            disposable.Dispose();
        }

        public override string ToString() {return ModuleFullName;}

        protected void DeferDispose(IDisposable disposable) {this.disposable.Add(disposable);}

        public abstract IChannel CreateClientChannel(bool ensureSecurity = false);

        public abstract IChannel CreateServerChannel(bool ensureSecurity = false);

        public static int SessionId
        {
            get
            {
                // Falls back to session 0 where the runtime throws NotImplementedException, so the
                // names still build.
                try {return Process.GetCurrentProcess().SessionId;} catch (NotImplementedException) {return 0;}
            }
        }
    }
}
