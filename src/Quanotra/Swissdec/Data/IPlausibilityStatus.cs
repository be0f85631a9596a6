namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Marker of the plausibility statuses of a receiver state.
  /// </summary>
  public interface IPlausibilityStatus : IStatus
  {
  }
}
