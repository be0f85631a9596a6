using Quanotra.Swissdec;
using Quanotra.Swissdec.Messages;

namespace Sua.Services
{
	/// <summary>
	/// A bus message of a SUA service: from a cabinet (its reference id) to a consumer, named by
	/// its consumer kind.
	/// </summary>
	public class SuaMessage : IMessage
	{
		/// <summary>
		/// A message to the Salaires consumer.
		/// </summary>
		public static SuaMessage ForSalaires(string sourceId, object payload)
		{
			return new SuaMessage(sourceId, ConsumerKind.Salaires.ToString(), payload);
		}

		public SuaMessage(string sourceId, string targetId, object payload)
		{
			this.SourceId = sourceId;
			this.TargetId = targetId;
			this.Payload = payload;
		}

		public string SourceId { get; }

		public string TargetId { get; }

		public object Payload { get; }

		public override string ToString() => $"{nameof(SuaMessage)}[{this.SourceId}->{this.TargetId ?? "*"}: {this.Payload?.GetType().Name}]";
	}
}
