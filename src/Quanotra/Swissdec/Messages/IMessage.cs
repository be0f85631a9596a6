namespace Quanotra.Swissdec.Messages
{
	/// <summary>
	/// A message on the consumer bus: a payload (a memo or a notification) sent from a source
	/// (a cabinet's reference id) to an optional target (null means any).
	/// </summary>
	public interface IMessage
	{
		string SourceId { get; }

		string TargetId { get; }

		object Payload { get; }
	}
}
