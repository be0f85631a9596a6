using System;

namespace Alririo.Runtime.Remoting
{
    public static class RemoteClient
    {
        public static T Activate<T>(string url) {return (T)Activator.GetObject(typeof(T), url);}

        /// <summary>
        /// Throws a remoting exception when the object's process is gone.
        /// </summary>
        public static void Ping<T>(this T self) where T : IRemoteObject {self.Ping();}
    }
}
