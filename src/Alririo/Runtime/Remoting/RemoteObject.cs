using System;

namespace Alririo.Runtime.Remoting
{
    /// <summary>
    /// Marshalled by reference, and kept alive for as long as its process serves it.
    /// </summary>
    public abstract class RemoteObject : MarshalByRefObject, IRemoteObject
    {
        public override object InitializeLifetimeService() {return null;}

        public void Ping() {}
    }
}
