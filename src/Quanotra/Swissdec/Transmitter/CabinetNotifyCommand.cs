/*
 * Merges four notification streams for the cabinet: result integrated, completion started,
 * completion completed and resume polling. After all of them have finished, it reports the store's
 * current case frames through the shared base DoExecute.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Monads;
using System.Reactive.Linq;
using System.Collections.Concurrent;

namespace Quanotra.Swissdec.Transmitter
{
	public partial class CabinetNotifyCommand : CabinetCommand
	{
		public CabinetNotifyCommand(ICabinetNotifyOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{ }

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var options = this.CommandOptions;
			var cabinet = target as Cabinet;

			// Observable.Merge runs the four streams concurrently. LastOrDefaultAsync waits until
			// all four complete, and an error from any of them ends the sequence before the frames
			// are read.
			var getNotifiedCaseFrames =
				Observable.Merge
				(
					new[]
					{
						this.GetResultIntegratedCases(cabinet, options),
						this.GetCompletionStartedCases(cabinet, options),
						this.GetCompletionCompletedCases(cabinet, options),
						this.GetResumePollingCases(cabinet, options),
					}
				 )
				.LastOrDefaultAsync()
				.SelectMany(_ => cabinet.Store.CurrentCaseFrame());

			this.DoExecute(cabinet, getNotifiedCaseFrames);
		}

		private ICabinetNotifyOptions CommandOptions
		{
			get
			{
				return this.Options as ICabinetNotifyOptions;
			}
		}

	}
}
