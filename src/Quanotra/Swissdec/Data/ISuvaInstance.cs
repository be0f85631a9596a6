/*
 * Insurance instance that carries SUVA info; it declares no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ISuvaInstance : IInsuranceInstance, ISuvaInfo
  {
  }
}
