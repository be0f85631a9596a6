/*
 * Three status values a get-status response can report, ending with JobFinished.
 */
namespace Quanotra.Swissdec.Data
{
    public enum GetStatusResponseStatusKind
    {
        ValidityPlausibilityChecking,
        Pending,
        JobFinished,
    }
}
