/*
 * Turns a sequence of receiver accounting periods into a dictionary from reference id or instance
 * id to period. The strict id comparer is used when none is given.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elm
{
  public static class ReceiverAccountingPeriodMixins
  {
    public static IDictionary<ReceiverId, AccountingPeriod> ToReferenceDictionary
    (
      this IEnumerable<ReceiverAccountingPeriod> self,
      IReceiverIdComparer idComparer = null
    )
    {
      if (idComparer == null)
      {
        idComparer = ReceiverIdComparer.Strict;
      }

      // ToDictionary throws ArgumentException when two entries have ids the comparer treats as
      // equal, so the chosen comparer decides which inputs are rejected as duplicates.
      return self.ToDictionary(x => x.ReferenceId, x => x.AccountingPeriod, idComparer);
    }

    public static IDictionary<ReceiverId, AccountingPeriod> ToInstanceDictionary
    (
      this IEnumerable<ReceiverAccountingPeriod> self,
      IReceiverIdComparer idComparer = null
    )
    {
      if (idComparer == null)
      {
        idComparer = ReceiverIdComparer.Strict;
      }

      return self.ToDictionary(x => x.InstanceId, x => x.AccountingPeriod, idComparer);
    }
  }
}
