using System;
using System.Collections;
using System.Reactive.Disposables;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using Alririo.Diagnostics;

namespace Alririo.Runtime.Remoting.Channels
{
    public class IpcChannelFactory : ChannelFactory
    {
        public IpcChannelFactory(string serviceName, string version, string moduleName)
            : base(serviceName, version, moduleName)
        {
            TraceMT.WriteLine("#### IpcChannelFactory.Url = " + Url);
        }

        /// <summary>
        /// The object URI is the module name alone, which matches the path part of Url.
        /// </summary>
        public override string ModuleUri => ModuleName;

        public override string Url => "ipc://" + ServiceFullName + "/" + ModuleName;

        public override IChannel CreateClientChannel(bool ensureSecurity = false)
        {
            var channel = new IpcChannel
                          (
                              CreateDefaultProperties(Guid.NewGuid().ToString()),
                              new BinaryClientFormatterSinkProvider(),
                              new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }
                          );
            ChannelServices.RegisterChannel(channel, ensureSecurity);
            // Unregistration is deferred to the factory's Dispose rather than done by the caller.
            DeferDispose(Disposable.Create(() => ChannelServicesEx.UnregisterChannel(channel)));

            return channel;
        }

        public override IChannel CreateServerChannel(bool ensureSecurity = false)
        {
            var channel = new IpcChannel
                          (
                              CreateDefaultProperties(ServiceFullName),
                              new BinaryClientFormatterSinkProvider(),
                              new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }
                          );
            ChannelServices.RegisterChannel(channel, ensureSecurity);
            DeferDispose(Disposable.Create(() => ChannelServicesEx.UnregisterChannel(channel)));

            return channel;
        }

        /// <summary>
        /// The "typeFilterLevel" entry repeats the Full level set on the server formatter provider.
        /// </summary>
        private static IDictionary CreateDefaultProperties(string portName) {return new Hashtable { { "portName", portName }, { "typeFilterLevel", TypeFilterLevel.Full } };}
    }
}
