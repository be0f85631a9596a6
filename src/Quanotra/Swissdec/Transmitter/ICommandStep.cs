/*
 * Pairs a command with a step value of type T.
 */
namespace Quanotra.Swissdec.Transmitter
{
	public interface ICommandStep<T>
	{
		ICommand Command
		{
			get;
		}

		T Step
		{
			get;
		}
	}
}
