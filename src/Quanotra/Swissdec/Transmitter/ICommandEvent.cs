/*
 * An event tied to one command run through its entity identifier.
 */
using System;
using Alririo;

namespace Quanotra.Swissdec.Transmitter
{
    public interface ICommandEvent : IEvent, IEntity, IEquatable<IEntity>
    {
        Guid CommandEntityId { get; }
    }
}
