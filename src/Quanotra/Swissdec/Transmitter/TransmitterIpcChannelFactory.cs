/*
 * Builds the IPC channel from the service name, product version and module name in Settings.
 */
using Alririo;
using Alririo.Runtime.Remoting.Channels;

namespace Quanotra.Swissdec.Transmitter
{
    public class TransmitterIpcChannelFactory : Alririo.Runtime.Remoting.Channels.IpcChannelFactory
    {
        public TransmitterIpcChannelFactory() : base(Settings.ServiceName, AppEx.ProductVersion, Settings.ModuleName)
        {
        }
    }
}
