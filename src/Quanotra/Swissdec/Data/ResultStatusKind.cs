/*
 * Five result statuses, including NotSupported and CompletionReleaseIsMissing beside Processing,
 * Error and Success.
 */
namespace Quanotra.Swissdec.Data
{
    public enum ResultStatusKind
    {
        NotSupported,
        CompletionReleaseIsMissing,
        Processing,
        Error,
        Success,
    }
}
