namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Insurances identified by insurance, customer and contract identity.
  /// </summary>
  public interface ICommonInsuranceInstance : IInsuranceInstance, ICommonInsuranceInfo
  {
  }
}
