/*
 * A command-done event that also carries the exception behind the failure.
 */
using System;

namespace Quanotra.Swissdec.Transmitter
{
    public interface ICommandErrorEvent : ICommandDoneEvent, ICommandEvent, IEvent, Alririo.IEntity, IEquatable<Alririo.IEntity>
    {
        Exception Exception { get; }
    }
}
