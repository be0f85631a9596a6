namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// A receiver declared in the salary declaration: its own instance id and the id
  /// that references, states and results point to.
  /// </summary>
  public interface IReceiverInstance : IReceiverInfo, IReceiverReferenceEntity
  {
  }
}
