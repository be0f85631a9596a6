/*
 * Builds domain identifications for a send request from receiver states. Only states with a
 * Success value are used, and results are filtered by NonNull before wrapping. Evaluation is
 * deferred until the result is enumerated.
 */
using Alririo;
using Alririo.Linq;
using Quanotra.Swissdec.Data;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
    public static class ReceiverStateMixins
    {
        public static IEnumerable<DomainIdentification> CreateDomainIdentifications(this IEnumerable<IReceiverState> self, SendRequest sendRequest)
        {
            return self
                .Where(x => x.Success != null)
                .Select(state => state.CreateIdentification(sendRequest))
                .NonNull()
                .Select(x => new DomainIdentification(x));
        }
    }
}
