/*
 * Common view of a check-interop outcome: the request, a possibly null response and a possibly
 * null exception.
 */
namespace Quanotra.Swissdec.Services
{
    using Data;

    public interface ICheckInteropState
    {
        CheckInteropRequest Request { get; }
        CheckInteropResponse Response { get; }
        CheckInteropException Exception { get; }
    }
}
