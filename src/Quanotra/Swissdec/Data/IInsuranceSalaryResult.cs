/*
 * Institution salary result narrowed to insurances by type alone, without members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IInsuranceSalaryResult : IInstitutionSalaryResult
  {
  }
}
