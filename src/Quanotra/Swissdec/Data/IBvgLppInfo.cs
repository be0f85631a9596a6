namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// The common insurance data of BVG/LPP.
  /// </summary>
  public interface IBvgLppInfo : ICommonInsuranceInfo
  {
  }
}
