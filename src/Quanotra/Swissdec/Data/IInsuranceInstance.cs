namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// An insurance declared in the salary declaration.
  /// </summary>
  public interface IInsuranceInstance : IInstitutionInstance, IInsuranceInfo
  {
  }
}
