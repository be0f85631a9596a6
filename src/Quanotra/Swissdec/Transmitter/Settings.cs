/*
 * Shared names and port used when building the transmitter's IPC and TCP remoting channels.
 */
namespace Quanotra.Swissdec.Transmitter
{
    public static class Settings
    {
        public const string ModuleName = "IRemoteApplication";
        public const int ModulePort = 8532;
        public static readonly string ServiceName = "Quanotra.Swissdec.Transmitter";
    }
}
