/*
 * Holds EIV services in a Repository keyed by Swissdec ConfigurationId. Get supplies a factory
 * that builds an EivService from the id and the time service chosen at construction. Release hands
 * a service back by its ConfigurationId, and Dispose and enumeration go straight to the
 * repository.
 */
using System.Collections;
using System.Collections.Generic;
using Alririo;
using Alririo.Collections;
using Alririo.Net;
using Alririo.Net.Services;
using Alririo.Reactive;
using Alririo.Serialization;
using Alririo.Xml;
using Alririo.Xml.Security;
using Quanotra.Swissdec.Services;


namespace Elm.Services
{
    public class EivServiceRepository : IEivServiceRepository
    {
        /// <summary>
        /// Without an argument, Alririo.Reactive.LocalTimeService.Default is used, so every
        /// EivService this repository creates shares that one clock.
        /// </summary>
        public EivServiceRepository(ITimeService localTimeService = null)
        {
            this.LocalTimeService = localTimeService ?? Alririo.Reactive.LocalTimeService.Default;
        }

        public IEivService Get(Quanotra.Swissdec.ConfigurationId configurationId)
        {
            return this.repo.GetOrAdd(configurationId, id => new EivService(id, this.LocalTimeService));
        }

        public void Release(IEivService service)
        {
            this.repo.Release(key: service.ConfigurationId);
        }

        public void Dispose()
        {
            this.repo.Dispose();
        }

        public IEnumerator<IEivService> GetEnumerator() => this.repo.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        private readonly Repository<Quanotra.Swissdec.ConfigurationId, IEivService> repo
            = new Repository<Quanotra.Swissdec.ConfigurationId, IEivService>();

        private ITimeService LocalTimeService { get; }
    }
}
