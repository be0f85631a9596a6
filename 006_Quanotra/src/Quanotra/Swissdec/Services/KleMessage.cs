using Quanotra.Swissdec.Messages;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// A bus message of a KLE (Paul) service: from a cabinet (its reference id) to a consumer
    /// named by its consumer kind, or to any (null).
    /// </summary>
    public class KleMessage : IMessage
    {
        public static KleMessage Create(string sourceId, string targetId, object payload)
        {
            return new KleMessage (sourceId, targetId, payload);
        }

        public static KleMessage Create<TPayload>(string sourceId, string targetId, TPayload payload)
        {
            return new KleMessage (sourceId, targetId, payload);
        }

        public KleMessage(string sourceId, string targetId, object payload)
        {
            this.SourceId = sourceId;
            this.TargetId = targetId;
            this.Payload = payload;
        }

        public string SourceId { get; }

        public string TargetId { get; }

        public object Payload { get; }

        public override string ToString() => $"{nameof (KleMessage)}[{this.SourceId}->{this.TargetId ?? "*"}: {this.Payload?.GetType ().Name}]";
    }
}
