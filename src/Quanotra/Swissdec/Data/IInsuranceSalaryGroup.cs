/*
 * Institution salary group narrowed to insurances by type alone, without members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IInsuranceSalaryGroup : IInstitutionSalaryGroup
  {
  }
}
