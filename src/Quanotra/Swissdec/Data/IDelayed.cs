namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// A deferred status.
  /// </summary>
  public interface IDelayed : IStatus
  {
  }
}
