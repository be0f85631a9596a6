/*
 * Offers one accessor for each possible result status, plus the status itself and the receiver
 * state kind.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IResultStatusChoice
  {
    ICompletionReleaseIsMissing CompletionReleaseIsMissing { get; }
    IResultProcessing Processing { get; }
    IResultSuccess Success { get; }
    IResultError Error { get; }
    IResultNotSupported NotSupported { get; }
    IResultStatus Status { get; }
    ReceiverStateKind ReceiverStateKind { get; }
  }
}
