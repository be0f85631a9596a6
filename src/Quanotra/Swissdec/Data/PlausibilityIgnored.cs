namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>PlausibilityIgnored</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.Ignored"/>
  /// <seealso cref="Quanotra.Swissdec.IPlausibilityIgnored"/>
  public class PlausibilityIgnored : Ignored, IPlausibilityIgnored
  {
  }
}
