/*
 * A named command whose Execute takes no target, unlike ICommand.
 */
namespace Quanotra.Swissdec.Transmitter
{
	public interface IInternalCommand
	{
		string Name
		{
			get;
		}

		void Execute();
	}
}
