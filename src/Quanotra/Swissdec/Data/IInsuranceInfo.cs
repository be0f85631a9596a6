namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Info of an insurance; a kind of institution.
  /// </summary>
  public interface IInsuranceInfo : IInstitutionInfo
  {
  }
}
