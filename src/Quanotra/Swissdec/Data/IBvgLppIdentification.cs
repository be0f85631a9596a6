namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// BVG/LPP identification, laid out by version.
  /// </summary>
  public interface IBvgLppIdentification : IInsuranceIdentification
  {
  }
}
