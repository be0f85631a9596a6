/*
 * Severity of an event message; None marks a message without a level.
 */
namespace Quanotra.Swissdec.Transmitter
{
    public enum EventMessageKind
    {
        None = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
    }
}
