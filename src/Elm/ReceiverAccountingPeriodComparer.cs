/*
 * Compares, equates and hashes ReceiverAccountingPeriod values by one chosen receiver id
 * (reference, instance or composite) and by the accounting period. The id is matched with either
 * the loose or the strict id comparer. The six static instances cover every combination, and the
 * constructor is private, so only these exist. Equality uses the period's own Equals, while
 * ordering uses the period's date.
 */
using System;
using System.Collections.Generic;

namespace Elm
{
  public class ReceiverAccountingPeriodComparer : IReceiverAccountingPeriodComparer
  {
    public static IReceiverAccountingPeriodComparer LooseByReference = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Loose, x => x.ReferenceId);

    public static IReceiverAccountingPeriodComparer StrictByReference = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Strict, x => x.ReferenceId);

    public static IReceiverAccountingPeriodComparer LooseByInstance = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Loose, x => x.InstanceId);

    public static IReceiverAccountingPeriodComparer StrictByInstance = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Strict, x => x.InstanceId);

    public static IReceiverAccountingPeriodComparer LooseByComposite = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Loose, x => x.CompositeId);

    public static IReceiverAccountingPeriodComparer StrictByComposite = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Strict, x => x.CompositeId);

    ReceiverAccountingPeriodComparer(IReceiverIdComparer idComparer, Func<ReceiverAccountingPeriod, ReceiverId> idSelector)
    {
      this.IdComparer = idComparer;
      this.idSelector = idSelector;
    }

    public IReceiverIdComparer IdComparer { get; }

    /// <summary>
    /// The same reference, including both null, is equal and exactly one null is unequal; otherwise
    /// both the chosen ids and the periods must match.
    /// </summary>
    public bool Equals(ReceiverAccountingPeriod x, ReceiverAccountingPeriod y)
    {
      if (object.ReferenceEquals(x, y))
      {
        return true;
      }

      if ((x == null) || (y == null))
      {
        return false;
      }

      return this.IdComparer.Equals(this.idSelector(x), this.idSelector(y)) && object.Equals(x.AccountingPeriod, y.AccountingPeriod);
    }

    /// <summary>
    /// XORs the chosen id's hash with the period's hash, the same two parts that Equals checks.
    /// </summary>
    public int GetHashCode(ReceiverAccountingPeriod obj)
    {
      return this.IdComparer.GetHashCode(this.idSelector(obj)) ^ obj.AccountingPeriod.GetHashCode();
    }

    /// <summary>
    /// Nulls sort first. The ids decide the order, and only on a tie does the period's Value break
    /// it. A Year, dated at year end, therefore sorts after any Month of that year.
    /// </summary>
    public int Compare(ReceiverAccountingPeriod x, ReceiverAccountingPeriod y)
    {
      if (object.ReferenceEquals(x, y))
      {
        return 0;
      }

      if (x == null)
      {
        return -1;
      }

      if (y == null)
      {
        return +1;
      }

      var comparison = this.IdComparer.Compare(this.idSelector(x), this.idSelector(y));

      if (comparison == 0)
      {
        comparison = Comparer<DateTime>.Default.Compare(x.AccountingPeriod.Value, y.AccountingPeriod.Value);
      }

      return comparison;
    }

    readonly Func<ReceiverAccountingPeriod, ReceiverId> idSelector;
  }
}
