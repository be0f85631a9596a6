/*
 * Salary narrowed to institutions by type alone; it declares no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IInstitutionSalary : ISalary
  {
  }
}
