namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// BVG/LPP consumer; before ELM 4.0 it is read from the identification element itself.
  /// </summary>
  public interface IBvgLppConsumer : IInsuranceConsumer, ICommonInsuranceInfo
  {
  }
}
