using System;
using System.Collections.Generic;

namespace Alririo.Runtime.Remoting.Services.Wipc
{
    /// <summary>
    /// One service per window handle, shared until its last release.
    /// </summary>
    public interface IWipcServiceRepository : IEnumerable<IWipcService>, IDisposable
    {
    }
}
