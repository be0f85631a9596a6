/*
 * Gathers every receiver list emitted by the store's current receiver frame into one list. It
 * raises a single log event built from that list, then raises command completed events.
 */
using Quanotra.Swissdec.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
	public class CabinetLogCommand : CabinetCommand
	{
		public CabinetLogCommand(ICabinetLogOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{
		}

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);
			
			var cabinet = target as Cabinet;

			// Aggregate emits once, only when the source completes, so the log covers every frame.
			// An empty source yields one empty list.
			var traces = 
				cabinet.Store.CurrentReceiverFrame()
				.Aggregate
				(
					new List<CaseReceiver>(),
					(acc, receivers) =>
					{
						acc.AddRange(receivers);
						return acc;
					}
				)
				.Do(receivers => this.RaiseLogEvent(target, receivers.Log()))
				.Publish();

			var log = this.ToEvents(traces, this.CreateCommandCompletedEvents);

			this.Disposable.Add(log.Subscribe(x => this.RaiseEvent(target, x)));
			// Publish shares one run of the aggregation and its logging among the subscribers.
			// Connect comes after the subscription so no event is lost.
			this.Disposable.Add(traces.Connect());
		}

		private ICabinetLogOptions CommandOptions
		{
			get
			{
				return this.Options as ICabinetLogOptions;
			}
		}
	}
}
