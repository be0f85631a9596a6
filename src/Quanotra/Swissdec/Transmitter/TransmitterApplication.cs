/*
 * Server-side application whose remoting is set up over an IPC channel built from Settings.
 */
using Alririo;
using Alririo.Runtime.Remoting.Channels;

namespace Quanotra.Swissdec.Transmitter
{
    public class TransmitterApplication : Alririo.Runtime.Remoting.ServerProxyApplication
    {
        public TransmitterApplication() : base(new TransmitterIpcChannelFactory())
        {
        }
    }
}
