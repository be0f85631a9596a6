namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// An institution declared in the salary declaration.
  /// </summary>
  public interface IInstitutionInstance : IReceiverInstance, IInstitutionInfo
  {
  }
}
