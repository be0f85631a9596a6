/*
 * Remote-facing application surface: its event bus and executing commands from arguments.
 */
using Alririo.Runtime.Remoting;

namespace Quanotra.Swissdec.Transmitter
{
    public interface IRemoteApplication : IRemoteObject
    {
        IEventBus EventBus { get; }
        void ExecuteCommand(object context, string[] args);
    }
}
