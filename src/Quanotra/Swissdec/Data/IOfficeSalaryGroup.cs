/*
 * Salary group narrowed to offices by type alone; it declares no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IOfficeSalaryGroup : ISalaryGroup
  {
  }
}
