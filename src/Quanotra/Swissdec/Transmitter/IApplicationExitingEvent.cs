namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// The server is about to stop.
    /// </summary>
    public interface IApplicationExitingEvent : ICommandEvent
    {
    }
}
