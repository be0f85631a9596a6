/*
 * Builds TCP remoting channels. The port number, as text, serves as the module name, and
 * ServiceFullName serves as the object URI. The server channel listens on Port. The client channel
 * is given port 0. Both set rejectRemoteRequests, so connections are accepted only from the local
 * machine. Channels are registered with ChannelServices and unregistered when the factory is
 * disposed.
 */
using System.Collections;
using System.Reactive.Disposables;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Alririo.Diagnostics;

namespace Alririo.Runtime.Remoting.Channels
{
    public class TcpChannelFactory : ChannelFactory
    {
        public TcpChannelFactory(string serviceName, string version, int port, string host = "localhost")
            : base(serviceName, version, port.ToString())
        {
            Host = host;
            Port = port;
            TraceMT.WriteLine("#### TcpChannelFactory.Url = " + Url);
        }

        public string Host { get; }

        public int Port { get; }

        /// <summary>
        /// Unlike the IPC factory, the object URI is ServiceFullName, which is also the path part
        /// of Url.
        /// </summary>
        public override string ModuleUri => ServiceFullName;

        public override string Url
        {
            get
            {
                var portSpec = Port == 0 ? string.Empty : $":{Port}";
                return "tcp://" + Host + portSpec + "/" + ServiceFullName;
            }
        }

        public override IChannel CreateClientChannel(bool ensureSecurity = false)
        {
            var channel = new TcpChannel
                          (
                              CreateDefaultProperties(0),
                              new BinaryClientFormatterSinkProvider(),
                              new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }
                          );
            ChannelServices.RegisterChannel(channel, ensureSecurity);
            DeferDispose(Disposable.Create(() => ChannelServicesEx.UnregisterChannel(channel)));

            return channel;
        }

        public override IChannel CreateServerChannel(bool ensureSecurity = false)
        {
            var channel = new TcpChannel
                          (
                              CreateDefaultProperties(Port),
                              new BinaryClientFormatterSinkProvider(),
                              new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }
                          );
            ChannelServices.RegisterChannel(channel, ensureSecurity);
            DeferDispose(Disposable.Create(() => ChannelServicesEx.UnregisterChannel(channel)));

            return channel;
        }

        /// <summary>
        /// Both channel kinds share these settings and differ only in the port passed in.
        /// </summary>
        private IDictionary CreateDefaultProperties(int port)
        {
            return new Hashtable
                   {
                       { "port", port },
                       { "name", ServiceFullName },
                       { "typeFilterLevel", TypeFilterLevel.Full },
                       { "rejectRemoteRequests", true }
                   };
        }
    }
}
