namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// The receiver as it names itself in a sender or consumer element.
  /// </summary>
  public interface IReceiverConsumer : IReceiverInfo
  {
  }
}
