using System;

namespace Alririo.Runtime.Remoting
{
    /// <summary>
    /// The parsed command line; an internal action runs in the calling process instead of the server.
    /// </summary>
    public interface ICommandLineOptions
    {
        Action GetInternalAction(string[] args, bool runAsServer, bool serverNotRunning);
    }
}
