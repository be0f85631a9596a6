namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Names two success outcomes: accepted, or accepted with a warning.
  /// </summary>
  public enum SuccessCode
  {
    Accepted,
    AcceptedWithWarning,
  }
}
