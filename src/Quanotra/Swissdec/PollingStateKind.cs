/*
 * Polling states; None is 0, so an unset value reads as None rather than Idle.
 */
namespace Quanotra.Swissdec
{
	public enum PollingStateKind
	{
		None,

		Idle,
		Running,
		Paused,
		Stopped,
		Error,
	}

	
}
