// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls (006 PaulService/PaulStateService: the engine's output).

namespace Paul.Api
{
	/// <summary>
	/// A notification of the engine: what an action or a command did.
	/// </summary>
	public interface INotification
	{
	}
}
