/*
 * Turns a sequence of receiver substitution domains into one flat stream of log lines, with each
 * domain's own Log output optionally preceded by its header lines.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
    public static class ReceiverSubstitutionDomainMixins
    {
        public static IEnumerable<string> Log(
            this IEnumerable<Swissdec.Storage.ReceiverSubstitutionDomain> self,
            System.Func<Swissdec.Storage.IReceiverSubstitutionInfo, int, IEnumerable<string>> logReceiver,
            string groupSeparator,
            System.Func<Swissdec.Storage.ReceiverSubstitutionDomain, int, IEnumerable<string>> domainHeader)
        {
            // The index passed to domainHeader is the domain's zero-based position, and a null
            // domainHeader simply omits headers.
            return self.SelectMany((domain, index) => (domainHeader != null)
                ? domainHeader(domain, index).Concat(domain.Log(logReceiver, groupSeparator))
                : domain.Log(logReceiver, groupSeparator));
        }
    }
}
