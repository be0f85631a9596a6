/*
 * Keeps completion services keyed by CompletionKind in one Repository. Get asks the repository for
 * the entry of a kind and supplies a factory that builds a CompletionService for that kind.
 * Release hands a service back by its Kind. Dispose and enumeration are passed straight to the
 * same repository.
 */
using System.Collections;
using System.Collections.Generic;
using Alririo.Collections;

namespace Elm.Services
{
    public class CompletionServiceRepository : ICompletionServiceRepository
    {
        public ICompletionService Get(CompletionKind serviceKind)
        {
            return this.repo.GetOrAdd(serviceKind, kind => new CompletionService(kind));
        }

        public void Release(ICompletionService service)
        {
            this.repo.Release(key: service.Kind);
        }

        public void Dispose()
        {
            this.repo.Dispose();
        }

        public IEnumerator<ICompletionService> GetEnumerator() => this.repo.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        private readonly Repository<CompletionKind, ICompletionService> repo = new Repository<CompletionKind, ICompletionService>();
    }
}
