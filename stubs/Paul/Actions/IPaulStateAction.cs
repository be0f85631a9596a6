// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls (006 PaulStateService: action.Execute (scheduler)).

using System;
using System.Reactive.Concurrency;

using Paul.Api;

namespace Paul.Actions
{
	/// <summary>
	/// An action on the engine's state: runs once per subscription of <see cref="Execute"/> and
	/// yields the notifications of what it did.
	/// </summary>
	public interface IPaulStateAction
	{
		IObservable<INotification> Execute(IScheduler scheduler);
	}
}
