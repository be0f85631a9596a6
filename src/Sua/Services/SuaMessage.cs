using Quanotra.Swissdec;
using Quanotra.Swissdec.Messages;

namespace Sua.Services
{
	/// <summary>
	/// A bus message of a SUA service: from a cabinet (its reference id) to a consumer, named by
	/// its consumer kind.
	/// </summary>
	public class SuaMessage : ElmMessage
	{
		/// <summary>
		/// A message to the Salaires consumer.
		/// </summary>
		public static SuaMessage ForSalaires(string sourceId, object payload)
		{
			return new SuaMessage(sourceId, ConsumerKind.Salaires.ToString(), payload);
		}

		public SuaMessage(string sourceId, string targetId, object payload)
			: base(sourceId, targetId, payload)
		{
		}
	}
}
