/*
 * Lets one object both test equality of and order ReceiverAccountingPeriod values, and exposes a
 * receiver-id comparer as well.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
  public interface IReceiverAccountingPeriodComparer : IEqualityComparer<ReceiverAccountingPeriod>, IComparer<ReceiverAccountingPeriod>
  {
    IReceiverIdComparer IdComparer { get; }
  }
}
