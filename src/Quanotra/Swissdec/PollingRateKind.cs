/*
 * Polling speeds; None is 0, so a field that was never set reads as None.
 */
namespace Quanotra.Swissdec
{
	public enum PollingRateKind
	{
		None,

		Fast,
		Standard,
	}

	
}
