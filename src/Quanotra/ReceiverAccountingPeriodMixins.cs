/*
 * Indexes receiver accounting periods by id, either by reference id or by instance id. A strict
 * receiver-id comparer is used unless the caller passes one.
 */
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
    public static class ReceiverAccountingPeriodMixins
    {
        public static IDictionary<ReceiverId, AccountingPeriod> ToReferenceDictionary(this IEnumerable<ReceiverAccountingPeriod> self, IReceiverIdComparer idComparer = null)
        {
            idComparer = idComparer ?? ReceiverIdComparer.Strict;

            // ToDictionary throws ArgumentException when two items have ids that the chosen
            // comparer treats as equal.
            return self.ToDictionary(x => x.ReferenceId, x => x.AccountingPeriod, idComparer);
        }

        public static IDictionary<ReceiverId, AccountingPeriod> ToInstanceDictionary(this IEnumerable<ReceiverAccountingPeriod> self, IReceiverIdComparer idComparer = null)
        {
            idComparer = idComparer ?? ReceiverIdComparer.Strict;

            return self.ToDictionary(x => x.InstanceId, x => x.AccountingPeriod, idComparer);
        }
    }
}
