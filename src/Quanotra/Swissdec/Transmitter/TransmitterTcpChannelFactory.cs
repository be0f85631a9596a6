/*
 * Builds the TCP channel from the service name, product version and fixed module port, with host
 * localhost.
 */
using Alririo;
using Alririo.Runtime.Remoting.Channels;

namespace Quanotra.Swissdec.Transmitter
{
    public class TransmitterTcpChannelFactory : Alririo.Runtime.Remoting.Channels.TcpChannelFactory
    {
        public TransmitterTcpChannelFactory() : base(Settings.ServiceName, AppEx.ProductVersion, Settings.ModulePort, "localhost")
        {
        }
    }
}
