/*
 * Institution salary narrowed to insurances by type alone; it declares nothing.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IInsuranceSalary : IInstitutionSalary
  {
  }
}
