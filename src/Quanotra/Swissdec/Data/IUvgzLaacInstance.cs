/*
 * Common insurance instance marked as UVGZ/LAAC, with no members of its own.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IUvgzLaacInstance : ICommonInsuranceInstance
  {
  }
}
