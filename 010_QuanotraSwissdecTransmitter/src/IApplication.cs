using Alririo.Runtime.Remoting;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Adds local lifetime control to the remotely reachable application contract.
    /// </summary>
    public interface IApplication : IRemoteApplication, IRemoteObject
    {
        void Exit();
        void Run();
    }
}
