using Quanotra.Swissdec.Messages;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// A bus message of a KLE (Paul) service: from a cabinet (its reference id) to a consumer
    /// named by its consumer kind, or to any (null).
    /// </summary>
    public class KleMessage : ElmMessage
    {
        public static KleMessage Create<TPayload>(string sourceId, string targetId, TPayload payload)
        {
            return new KleMessage (sourceId, targetId, payload);
        }

        public KleMessage(string sourceId, string targetId, object payload)
            : base (sourceId, targetId, payload)
        {
        }
    }
}
