/*
 * Contract for getting and releasing consumer settings per ConsumerKind. It is also enumerable
 * over the held settings and disposable.
 */
namespace Quanotra.Swissdec.Services
{
    using System;
    using System.Collections.Generic;

    public interface IConsumerSettingsRepository : IEnumerable<IConsumerSettings>, IDisposable
    {
        IConsumerSettings Get(ConsumerKind kind = ConsumerKind.Default);
        void Release(IConsumerSettings settings);
    }
}
