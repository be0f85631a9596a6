namespace Elm
{
  using System.Collections.Generic;

  /// <summary>
  /// Specifies the comparison of receiver accounting periods.
  /// </summary>
  public interface IReceiverAccountingPeriodComparer : IEqualityComparer<ReceiverAccountingPeriod>,
    IComparer<ReceiverAccountingPeriod>
  {
    /// <summary>
    /// Gets the comparer for the receiver ids.
    /// </summary>
    IReceiverIdComparer IdComparer { get; }
  }
}
