/*
 * Read-only snapshot of one polling step: its kind, the delay before the next step, and the
 * strategy, context and settings it came from. Factory methods build states; Paused and Stopped
 * take their delay from the time left before the settings' maximum duration. Schedule turns a
 * state into an observable that emits the same state once its delay has passed. For Paused and
 * strategy-backed Running states it emits earlier if the strategy's external trigger fires first.
 * Update then moves the context's clock forward by a delay and asks the strategy for the state
 * that follows.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;


namespace Quanotra.Swissdec.Services
{
	public class PollingState
	{
		public static readonly PollingState		None	=
			new PollingState (null, null, null, PollingStateKind.None, null);

		public static readonly PollingState		Idle	=
			new PollingState (null, null, null, PollingStateKind.Idle, null);

		/// <summary>
		/// Stopped with no delay, so scheduling it gives an observable that never emits.
		/// </summary>
		public static readonly PollingState		Completed	=
			new PollingState (null, null, null, PollingStateKind.Stopped, null);

		/// <summary>
		/// Running with zero delay and no strategy, so scheduling emits it at once on the scheduler
		/// and never listens to an external trigger.
		/// </summary>
		public static readonly PollingState		Immediate	=
			new PollingState (null, null, null, PollingStateKind.Running, TimeSpan.Zero);

		public static PollingState Running(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings, TimeSpan duration)
		{
			return new PollingState (strategy, context, settings, PollingStateKind.Running, duration);
		}

		public static PollingState Paused(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings)
		{
			return new PollingState (strategy, context, settings, PollingStateKind.Paused, GetRemainingDelay (context, settings));
		}

		public static PollingState Stopped(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings)
		{
			return new PollingState (strategy, context, settings, PollingStateKind.Stopped, GetRemainingDelay (context, settings));
		}

		public static PollingState Error(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings, Exception e)
		{
			return new PollingState (strategy, context, settings, e);
		}

		public PollingStrategy						Strategy
		{
			get;
		}

		public PollingStrategySettings				Settings
		{
			get;
		}

		public PollingContext						Context
		{
			get;
		}

		public PollingStateKind						Kind
		{
			get;
		}

		public TimeSpan?							Delay
		{
			get;
		}

		public Exception							Exception
		{
			get;
		}

		public override string						ToString()
		{
			// A Running state with a ten-second delay prints as Running-00:00:10; a state without
			// a delay prints its kind alone.
			return string.Format ("{0}{1}", this.Kind, this.Delay.HasValue ? '-' + this.Delay.Value.ToString () : string.Empty);
		}

		public IObservable<PollingState>			Schedule(IScheduler scheduler)
		{
			// None, Idle, Error and any other kind not listed here fall to the default and throw.
			switch (this.Kind)
			{
				case PollingStateKind.Paused:
					return this.ScheduleResume (scheduler);

				case PollingStateKind.Running:
					return this.ScheduleRunning (scheduler);

				case PollingStateKind.Stopped:
					return this.ScheduleStopped (scheduler);

				default:
					throw new NotSupportedException ();
			}
		}

		/// <summary>
		/// Needs Context and Strategy, which the four shared states leave null. With CurrentTime
		/// 12:00:00 and a 30 s delay, the strategy gets a context built for 12:00:30 and the same
		/// settings.
		/// </summary>
		public PollingState							Update(TimeSpan delay)
		{
			var nextTime = this.Context.CurrentTime + delay;
			var nextContext = this.Context.With (nextTime);

			return this.Strategy.CreatePollingState (nextContext, this.Settings);
		}

		private static PollingState CreateStopped(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings)
		{
			return new PollingState (strategy, context, settings, PollingStateKind.Stopped, PollingState.GetRemainingDelay (context, settings));
		}

		private static TimeSpan? GetRemainingDelay(PollingContext context, PollingStrategySettings settings)
		{
			// Both settings and context are needed, otherwise the delay is null, which
			// ScheduleDelay turns into an observable that never emits. With a 7-day maximum and 2
			// days spent, the delay is 5 days.
			if ((settings != null) &&
				(context != null))
			{
				return settings.GetRemainingDuration (context.ActualStateDuration);
			}
			else
			{
				return null;
			}
		}

		private PollingState(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings, Exception e)
			: this (strategy, context, settings, PollingStateKind.Error, null)
		{
			this.Exception = e;
		}

		private PollingState(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings, PollingStateKind kind, TimeSpan? delay)
		{
			this.Strategy = strategy;
			this.Settings = settings;
			this.Context = context;
			this.Kind = kind;
			this.Delay = delay;
		}

		private IObservable<PollingState>			ScheduleRunning(IScheduler scheduler)
		{
			if (this.Strategy == null)
			{
				return this.ScheduleDelay (scheduler);
			}
			else
			{
				return this.ScheduleResume (scheduler);
			}
		}

		private IObservable<PollingState>			ScheduleStopped(IScheduler scheduler)
		{
			return this.ScheduleDelay (scheduler);
		}

		private IObservable<PollingState>			ScheduleResume(IScheduler scheduler)
		{
			// Amb mirrors whichever source emits first: this state after its delay, or the first
			// state pushed into the strategy's external trigger. The other source is dropped.
			return this.ScheduleDelay (scheduler).Amb (this.Strategy.ExternalTrigger.Take (1));
		}

		private IObservable<PollingState>			ScheduleDelay(IScheduler scheduler)
		{
			// A null delay means waiting without end; a zero delay skips DelaySubscription and
			// emits on the scheduler right away.
			if (this.Delay.HasValue)
			{
				if (this.Delay.Value == TimeSpan.Zero)
				{
					return Observable.Return (this, scheduler);
				}
				else
				{
					// DelaySubscription postpones subscribing to Return, so the state appears only
					// after the delay has run on the given scheduler.
					return Observable.Return (this, scheduler).DelaySubscription (this.Delay.Value, scheduler);
				}
			}
			else
			{
				return Observable.Never<PollingState> ();
			}
		}

	}
}
