/*
 * Institution instance that carries tax at source info, without members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ITaxAtSourceInstance : IInstitutionInstance, ITaxAtSourceInfo
  {
  }
}
