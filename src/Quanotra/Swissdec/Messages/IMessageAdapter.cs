using Alririo.Epics;
using Quanotra.Swissdec.Consumer.Proto;

namespace Quanotra.Swissdec.Messages
{
	/// <summary>
	/// Converts bus messages to the consumer channel's wire message and back, and tells the
	/// bundler which incoming messages answer which outgoing ones.
	/// </summary>
	public interface IMessageAdapter : IBundlerOptions<IMessage, IMessage>
	{
		ConsumerMessage Convert(IMessage message);

		IMessage Convert(ConsumerMessage message);
	}
}
