/*
 * Describes a receiver's plausibility status choice and state kind, and derives the reference,
 * instance and identification for a given SendRequest.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IReceiverState : IPlausibilityStatusChoice, IReceiverReferenceEntity
  {
    ReceiverStateKind Kind { get; }

    bool HasCompletionLoginInfo { get; }

    ICompletionLoginInfo CompletionLoginInfo { get; }

    IReceiverReference GetReference(SendRequest request);

    IReceiverInstance GetInstance(SendRequest request);

    IReceiverIdentification CreateIdentification(SendRequest sendRequest);
  }
}
