namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// A command has ended successfully.
    /// </summary>
    public interface ICommandCompletedEvent : ICommandDoneEvent
    {
    }
}
