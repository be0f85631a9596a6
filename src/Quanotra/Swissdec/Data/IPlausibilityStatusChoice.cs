namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Holds one status per kind; Status gives the current one.
  /// </summary>
  public interface IPlausibilityStatusChoice
  {
    IPlausibilityDelayed Delayed { get; }
    IPlausibilityIgnored Ignored { get; }
    IPlausibilityProcessing Processing { get; }
    IPlausibilitySuccess Success { get; }
    IPlausibilityError Error { get; }

    // It's no longer a choice, but the status.
    IPlausibilityStatus Status { get; }
  }
}
