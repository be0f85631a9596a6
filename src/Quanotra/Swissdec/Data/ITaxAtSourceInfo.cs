/*
 * Describes a tax-at-source institution by canton, customer identity and payroll unit.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ITaxAtSourceInfo : IInstitutionInfo
  {
    Canton CantonId { get; }
    string CustomerIdentity { get; }
    string PayrollUnit { get; }
  }
}
