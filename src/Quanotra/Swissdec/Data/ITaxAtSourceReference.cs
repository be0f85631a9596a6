/*
 * Institution reference narrowed to tax at source by type alone.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ITaxAtSourceReference : IInstitutionReference
  {
  }
}
