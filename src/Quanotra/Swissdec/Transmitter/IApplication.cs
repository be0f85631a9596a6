using System;
using Alririo.Runtime.Remoting;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Adds local lifetime control to the remotely reachable application contract.
    /// </summary>
    public interface IApplication : IRemoteApplication, IRemoteObject
    {
        /// <summary>
        /// Where clients reach the application.
        /// </summary>
        Uri Uri { get; }
        void Exit();
        void Run();
    }
}
