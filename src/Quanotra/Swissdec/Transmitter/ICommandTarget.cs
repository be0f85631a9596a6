/*
 * An entity that commands act on, reachable through its command bus and event bus.
 */
using Alririo;

namespace Quanotra.Swissdec.Transmitter
{
	public interface ICommandTarget : IEntity
	{
		ICommandBus CommandBus
		{
			get;
		}

		IEventBus EventBus
		{
			get;
		}
	}
}
