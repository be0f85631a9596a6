using Quanotra.Swissdec;

using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// The ClientSettingsRepository represent a collection of ClientSettings.
    /// It is shared by the various services of the application.
    /// 
    /// As IClientSettings is IDisposable, this repository allows to Acquire
    /// and Release settings.
    ///
    /// Unless required, always Release your IClientSettings, because the
    /// GarbageCollector will try to do Release it as well, which might
    /// give more troubles that it solves.
    /// </summary>
    public interface IClientSettingsRepository
        : IEnumerable<IClientSettings>, IDisposable
    {
        /// <summary>
        /// Returns an IClientSettings of the specified kind.
        /// 
        /// Call Release() when you no longer require the instance.
        /// </summary>
        IClientSettings Get(
            ClientKind kind = ClientKind.CresusSalaires
        );

        /// <summary>
        /// Releases an IClientSettings.
        /// </summary>
        void Release(IClientSettings settings);
    }
}
