/*
 * Five receiver states, from Delayed and Ignored through Processing to Error or Success.
 */
namespace Quanotra.Swissdec.Data
{
    public enum ReceiverStateKind
    {
        Delayed,
        Ignored,
        Processing,
        Error,
        Success,
    }
}
