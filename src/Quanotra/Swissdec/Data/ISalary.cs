namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Salary data addressed to one receiver.
  /// </summary>
  public interface ISalary : IReceiverReferenceEntity
  {
  }
}
