namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// A command has ended, successfully or not; the command bus then disposes it.
    /// </summary>
    public interface ICommandDoneEvent : ICommandEvent
    {
    }
}
