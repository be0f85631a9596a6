/*
 * Describes one step of a polling cycle: its kind, the strategy, context and settings it came
 * from, an optional delay and, for errors, the exception. Schedule turns a state into an
 * observable that yields the state itself once its delay has passed, or earlier when the
 * strategy's external trigger fires first. The consumer then acts on it and can call Update to get
 * the next state from the strategy, with the context clock moved forward. The static None, Idle,
 * Immediate and Completed values carry no strategy, context or settings.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Elm.Storage;
using Quanotra.Swissdec;

namespace Elm.Services
{
    public class PollingState
    {
        public static readonly PollingState None = new PollingState(null, null, null, PollingStateKind.None, null);

        public static readonly PollingState Idle = new PollingState(null, null, null, PollingStateKind.Idle, null);

        /// <summary>
        /// Immediate has no strategy, so ScheduleRunning schedules it by delay alone; with its zero
        /// delay it is emitted as soon as the scheduler runs it.
        /// </summary>
        public static readonly PollingState Immediate = new PollingState(null, null, null, PollingStateKind.Running, TimeSpan.Zero);

        public static readonly PollingState Completed = new PollingState (null, null, null, PollingStateKind.Stopped, null);


        public static PollingState Running(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings, TimeSpan duration)
        {
            return new PollingState(strategy, context, settings, PollingStateKind.Running, duration);
        }

        /// <summary>
        /// Delay is the time left until MaxDuration: a 7-day maximum with 2 days already spent
        /// gives 5 days. It is null when there is no maximum or the maximum is already reached.
        /// </summary>
        public static PollingState Paused(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings)
        {
            return new PollingState(strategy, context, settings, PollingStateKind.Paused, GetRemainingDelay(context, settings));
        }

        public static PollingState Stopped(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings)
        {
            return new PollingState(strategy, context, settings, PollingStateKind.Stopped, GetRemainingDelay(context, settings));
        }

        public static PollingState Error(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings, Exception e)
        {
            return new PollingState(strategy, context, settings, e);
        }


        public PollingStrategy Strategy
        {
            get;
        }

        public PollingStrategySettings Settings
        {
            get;
        }

        public PollingContext Context
        {
            get;
        }

        public PollingStateKind Kind
        {
            get;
        }
        
        public TimeSpan? Delay
        {
            get;
        }

        public Exception Exception
        {
            get;
        }


        public override string ToString()
        {
            // Example output: "Running-00:00:10", or just "Idle" when there is no delay.
            return $"{Kind}{(Delay.HasValue ? "-" + Delay.Value.ToString() : string.Empty)}";
        }

        public IObservable<PollingState> Schedule(IScheduler scheduler)
        {
            // None, Idle, Error and any other kind have no schedule and throw
            // NotSupportedException.
            switch (Kind)
            {
                case PollingStateKind.Paused:
                    return ScheduleResume(scheduler);
                case PollingStateKind.Running:
                    return ScheduleRunning(scheduler);
                case PollingStateKind.Stopped:
                    return ScheduleStopped(scheduler);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Needs Context and Strategy, which only the factory-made states carry. Example:
        /// CurrentTime 10:00 and a delay of 00:05 give a context at 10:05, from which the strategy
        /// computes a fresh state with the same settings.
        /// </summary>
        public PollingState Update(TimeSpan delay)
        {
            var time = Context.CurrentTime + delay;
            var context = Context.With(time);
            return Strategy.CreatePollingState(context, Settings);
        }


        private static PollingState CreateStopped(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings)
        {
            return new PollingState(strategy, context, settings, PollingStateKind.Stopped, GetRemainingDelay(context, settings));
        }

        private static TimeSpan? GetRemainingDelay(PollingContext context, PollingStrategySettings settings)
        {
            if (settings != null && context != null)
            {
                return settings.GetRemainingDuration(context.ActualStateDuration);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Error states have no delay.
        /// </summary>
        private PollingState(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings, Exception e)
            : this(strategy, context, settings, PollingStateKind.Error, null)
        {
            Exception = e;
        }

        private PollingState(PollingStrategy strategy, PollingContext context, PollingStrategySettings settings, PollingStateKind kind, TimeSpan? delay)
        {
            Strategy = strategy;
            Settings = settings;
            Context = context;
            Kind = kind;
            Delay = delay;
        }


        private IObservable<PollingState> ScheduleRunning(IScheduler scheduler)
        {
            // Strategy-backed running states can be cut short by the external trigger;
            // strategy-less ones such as Immediate rely on the delay only.
            if (Strategy != null)
            {
                return ScheduleResume(scheduler);
            }
            else
            {
                return ScheduleDelay(scheduler);
            }
        }


        private IObservable<PollingState> ScheduleStopped(IScheduler scheduler)
        {
            return ScheduleDelay(scheduler);
        }

        private IObservable<PollingState> ScheduleResume(IScheduler scheduler)
        {
            // Amb keeps whichever source produces first and drops the other. Either the delayed
            // state or the first trigger value (PollingState.Immediate when sent by Resume) comes
            // out, never both. With a null delay only the trigger can end the wait.
            return ScheduleDelay(scheduler)
                .Amb(Strategy.ExternalTrigger.Take(1));
        }

        private IObservable<PollingState> ScheduleDelay(IScheduler scheduler)
        {
            if (Delay.HasValue)
            {
                if (Delay.Value == TimeSpan.Zero)
                {
                    // A zero delay emits on the scheduler without a timer.
                    return Observable.Return(this, scheduler);
                }
                else
                {
                    // DelaySubscription starts the countdown at subscription time, so each
                    // subscriber waits the full delay from when it subscribes.
                    return Observable
                        .Return(this, scheduler)
                        .DelaySubscription(Delay.Value, scheduler);
                }
            }
            else
            {
                // A missing delay never emits or completes, so a Stopped state without a remaining
                // duration stays silent.
                return Observable.Never<PollingState>();
            }
        }
    }
}
