namespace Alririo.Runtime.Remoting
{
    /// <summary>
    /// An object served to other processes; Ping is the cheapest call that reaches it.
    /// </summary>
    public interface IRemoteObject
    {
        void Ping();
    }
}
