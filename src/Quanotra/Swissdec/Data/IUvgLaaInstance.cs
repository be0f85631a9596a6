/*
 * Common insurance instance marked as UVG/LAA, with no members of its own.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IUvgLaaInstance : ICommonInsuranceInstance
  {
  }
}
