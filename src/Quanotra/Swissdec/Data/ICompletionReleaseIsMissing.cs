namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// The result waits for the company to release the completion.
  /// </summary>
  public interface ICompletionReleaseIsMissing : IResultStatus
  {
  }
}
