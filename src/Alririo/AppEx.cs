using System.Reflection;

namespace Alririo
{
    public static class AppEx
    {
        /// <summary>
        /// The version the client and the server must share to find each other.
        /// </summary>
        public static string ProductVersion => typeof(AppEx).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                                               ?? typeof(AppEx).Assembly.GetName().Version.ToString();
    }
}
