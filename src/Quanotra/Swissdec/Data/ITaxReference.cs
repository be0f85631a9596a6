/*
 * Office reference narrowed to tax offices by type alone, without members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ITaxReference : IOfficeReference
  {
  }
}
