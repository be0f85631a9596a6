// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls: the notification of the save action (006 PaulService.ToAction).

using Paul.Api;
using Paul.Domains.Salaires;

namespace Paul.Messages
{
	/// <summary>
	/// The company summary has been saved in the engine's storage.
	/// </summary>
	public sealed class CompanySummarySaved : INotification
	{
		public CompanySummarySaved(CompanySummary companySummary)
		{
			this.CompanySummary = companySummary;
		}

		public CompanySummary CompanySummary { get; }

		public override string ToString()
		{
			return string.Format ("{0}[{1}]", nameof (CompanySummarySaved), this.CompanySummary);
		}
	}
}
