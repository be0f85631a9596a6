namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// A deferred status with a message for the end user.
  /// </summary>
  public interface IDelayed : IStatus
  {
    string EndUserInformation { get; }
  }
}
