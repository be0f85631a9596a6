// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls (006 PaulService: PaulStateActionBuilder.CreateSaveAction (api, companySummary)).

using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

using Paul.Api;
using Paul.Domains.Salaires;

namespace Paul.Actions
{
	/// <summary>
	/// Makes the actions the engine runs on its state.
	/// </summary>
	public static class PaulStateActionBuilder
	{
		/// <summary>
		/// An action that saves the company summary in the storage of <paramref name="api"/>.
		/// </summary>
		public static IPaulStateAction CreateSaveAction(APICommunication api, CompanySummary companySummary)
		{
			if (api == null)
			{
				throw new ArgumentNullException (nameof (api));
			}
			if (companySummary == null)
			{
				throw new ArgumentNullException (nameof (companySummary));
			}

			return new SaveAction (api, companySummary);
		}

		private sealed class SaveAction : IPaulStateAction
		{
			public SaveAction(APICommunication api, CompanySummary companySummary)
			{
				this.api = api;
				this.companySummary = companySummary;
			}

			public IObservable<INotification> Execute(IScheduler scheduler)
			{
				return Observable.Start (() => this.api.Save (this.companySummary), scheduler);
			}

			public override string ToString()
			{
				return string.Format ("Save[{0}]", this.companySummary);
			}

			private readonly APICommunication api;
			private readonly CompanySummary companySummary;
		}
	}
}
