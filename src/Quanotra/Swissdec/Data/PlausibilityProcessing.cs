namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>PlausibilityProcessing</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.Processing"/>
  /// <seealso cref="Quanotra.Swissdec.IPlausibilityProcessing"/>
  public class PlausibilityProcessing : Processing, IPlausibilityProcessing
  {
  }
}
