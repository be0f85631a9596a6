/*
 * Caches one PivService per configuration id in a repository and creates it through the endpoint
 * channel factory the first time the id is requested. Every newly created service is announced on
 * a subject. Release hands the id back to the repository, and enumeration walks the cached
 * services.
 */
using Alririo.Collections;
using Alririo.Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Services
{
    // - Reuses piv service objects, one per configuration id.
    // - Moves caching responsibility from IPivService to this service repository.

    [Obsolete ("Use PivService2Repository instead")]
    public class PivServiceRepository : IPivServiceRepository
    {
        public PivServiceRepository(IEndpointChannelFactory endpointChannelFactory)
        {
            this.endpointChannelFactory = endpointChannelFactory;
        }

        
        public IPivService Get(ConfigurationId configurationId)
        {
            return repo.GetOrAdd
            (
                configurationId,
                id =>
                {
                    var pivService = new PivService (id, endpointChannelFactory);
                    
                    // Runs only inside the creation lambda, so cache hits announce nothing. The
                    // subject keeps no history, so subscribers see only services created after
                    // they subscribe.
                    pivServiceSubject.OnNext (pivService);

                    return pivService;
                }
            );
        }

        public void Release(IPivService service)
        {
            repo.Release (service.ConfigurationId);
        }

        public IObservable<IPivService> AsObservable()
        {
            return pivServiceSubject.AsObservable ();
        }

        
        public void Dispose()
        {
            // The subject is completed before the repository is disposed, so no announcement can
            // follow the teardown of the cache.
            pivServiceSubject.Dispose ();
            repo.Dispose ();
        }

        public IEnumerator<IPivService> GetEnumerator()
        {
            return repo.GetEnumerator ();
        }
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator ();
        }
        
        private readonly IEndpointChannelFactory endpointChannelFactory;
        private readonly Subject<IPivService> pivServiceSubject = new Subject<IPivService> ();
        private readonly Repository<ConfigurationId, IPivService> repo = new Repository<ConfigurationId, IPivService> ();
    }
}
