namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// A line of a command's progress, shown to the client.
    /// </summary>
    public interface ICommandLogEvent : ICommandEvent
    {
    }
}
