namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// The client that sent a command may stop waiting for it.
    /// </summary>
    public interface IClientReleasedEvent : IEvent
    {
    }
}
