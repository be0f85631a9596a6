/*
 * Office reference narrowed to the statistic office by type alone.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IStatisticReference : IOfficeReference
  {
  }
}
