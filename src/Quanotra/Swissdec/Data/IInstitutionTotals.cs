namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Salary totals addressed to one institution.
  /// </summary>
  public interface IInstitutionTotals : IReceiverReferenceEntity
  {
  }
}
