/*
 * A message raised about a command, giving the command's name and context, text and severity.
 */
using System;
using Alririo;

namespace Quanotra.Swissdec.Transmitter
{
    public interface IEvent : IEntity, IEquatable<IEntity>
    {
        string CommandName { get; }
        object CommandContext { get; }
        string Message { get; }
        EventMessageKind MessageKind { get; }
    }
}
