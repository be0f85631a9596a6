/*
 * Polling timeout strategies; None is 0 and is the value of any unset field.
 */
namespace Quanotra.Swissdec
{
	public enum PollingStrategyKind
	{
		None,

		PauseOnTimeout,
		ErrorOnTimeout,
	}
}
