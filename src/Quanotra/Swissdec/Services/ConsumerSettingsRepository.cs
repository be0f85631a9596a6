/*
 * Keeps IConsumerSettings objects keyed by ConsumerKind in a Repository. Get supplies a factory
 * that builds settings from ConsumerInfo.Get(kind) for GetOrAdd. Release passes the settings' own
 * kind back to the repository. Dispose disposes the stored values. The class is exported through
 * System.Composition as IConsumerSettingsRepository.
 */
namespace Quanotra.Swissdec.Services
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Composition;
    using Alririo.Collections;
    using Alririo.Linq;
    using Alririo.Diagnostics;

    [Export(typeof(IConsumerSettingsRepository))]
    public class ConsumerSettingsRepository : IConsumerSettingsRepository
    {
        public IConsumerSettings Get(ConsumerKind clientKind = ConsumerKind.Default)
            => repo.GetOrAdd(clientKind, kind => new ConsumerSettings(ConsumerInfo.Get(kind)));

        public void Release(IConsumerSettings settings)
            => repo.Release(settings.ConsumerKind);

        public void Dispose()
        {
            TraceMT.WriteLine(">> ClientSettingsRepository.Dispose()");
            repo.Values.Dispose();
            TraceMT.WriteLine("<< ClientSettingsRepository.Dispose()");
        }

        public IEnumerator<IConsumerSettings> GetEnumerator()
            => repo.GetEnumerator();
        
        IEnumerator IEnumerable.GetEnumerator()
            => GetEnumerator();

        /// <summary>
        /// This single repository instance holds all the state that Get, Release, enumeration and
        /// Dispose work on.
        /// </summary>
        private readonly Repository<ConsumerKind, IConsumerSettings> repo
            = new Repository<ConsumerKind, IConsumerSettings>();
    }
}
