using Alririo.Json;
using Quanotra.Swissdec.Consumer.Proto;
using Quanotra.Swissdec.Messages;

namespace Quanotra.Swissdec.Consumer
{
	/// <summary>
	/// Converts messages to the consumer channel's wire message: the ids as they are (null as the
	/// empty string) and the payload as JSON of the adapter's domain, which carries the payload's
	/// type name, so reading gives back a payload of the same type.
	/// </summary>
	public class ConsumerMessageAdapter : IMessageAdapter
	{
		public ConsumerMessageAdapter(JsonDomainSettings domainSettings)
		{
			this.DomainSettings = domainSettings;
		}

		public JsonDomainSettings DomainSettings { get; }

		public ConsumerMessage Convert(IMessage message)
		{
			return new ConsumerMessage
			{
				SourceId = message.SourceId ?? string.Empty,
				TargetId = message.TargetId ?? string.Empty,
				Payload = this.Serialize(message.Payload),
			};
		}

		public IMessage Convert(ConsumerMessage message)
		{
			return new ElmMessage
			(
				string.IsNullOrEmpty(message.SourceId) ? null : message.SourceId,
				string.IsNullOrEmpty(message.TargetId) ? null : message.TargetId,
				this.Deserialize(message.Payload)
			);
		}

		/// <summary>
		/// An incoming message answers an outgoing one when it is addressed to the outgoing
		/// message's source.
		/// </summary>
		public virtual bool Match(IMessage input, IMessage output)
		{
			return input.TargetId != null && string.Equals(input.TargetId, output.SourceId, System.StringComparison.OrdinalIgnoreCase);
		}

		public virtual bool MatchCompletion(IMessage input, IMessage output)
		{
			return this.Match(input, output);
		}

		/// <summary>
		/// The consumer's messages are notifications: each is bundled alone.
		/// </summary>
		public virtual bool IsInputEvent(IMessage input)
		{
			return true;
		}

		/// <summary>
		/// The cabinet's messages (memos) expect no answer.
		/// </summary>
		public virtual bool IsOutputEvent(IMessage output)
		{
			return true;
		}

		/// <summary>
		/// A null payload gives the empty string.
		/// </summary>
		public string Serialize(object payload)
		{
			return payload == null ? string.Empty : this.DomainSettings.Serialize(payload);
		}

		/// <summary>
		/// The empty string gives a null payload.
		/// </summary>
		public object Deserialize(string payload)
		{
			return string.IsNullOrEmpty(payload) ? null : this.DomainSettings.Deserialize(payload);
		}
	}
}
