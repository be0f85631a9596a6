namespace Quanotra.Swissdec.Messages
{
	/// <summary>
	/// A message of an ELM cabinet; the payload is written with the ELM JSON domain
	/// (<see cref="ElmDomainSettings"/>). The KLE and SUA messages build on it.
	/// </summary>
	public class ElmMessage : IMessage
	{
		public static ElmMessage Create(string sourceId, object payload)
		{
			return new ElmMessage(sourceId, null, payload);
		}

		public ElmMessage(string sourceId, string targetId, object payload)
		{
			this.SourceId = sourceId;
			this.TargetId = targetId;
			this.Payload = payload;
		}

		public string SourceId { get; }

		public string TargetId { get; }

		public object Payload { get; }

		public override string ToString()
		{
			return $"{this.GetType().Name}[{this.SourceId}->{this.TargetId ?? "*"}: {this.Payload?.GetType().Name}]";
		}
	}
}
