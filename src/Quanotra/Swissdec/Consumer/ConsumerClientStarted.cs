using Newtonsoft.Json;

namespace Quanotra.Swissdec.Consumer
{
	/// <summary>
	/// The first payload a channel sends to the consumer: the client has started.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public sealed class ConsumerClientStarted
	{
		public static readonly ConsumerClientStarted Default = new ConsumerClientStarted();

		public override string ToString()
		{
			return nameof(ConsumerClientStarted);
		}
	}
}
