/*
 * Tracks polling for one id and one pollable request state kind, turning each context into the
 * next PollingState. A per-instance counter grows with each computed poll and drives both the
 * count limit and the backoff delay. The external trigger subject lets PollingService.Resume wake
 * a waiting state.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;
using Elm.Storage;

namespace Elm.Services
{
    public class PollingStrategy
        : IDisposable
    {
        public static PollingStrategy Create(CaseReceiverId id, RequestStateKind stateKind)
        {
            if (!stateKind.IsPollable())
            {
                throw new InvalidOperationException($"{stateKind} is not pollable");
            }
            else
            {
                return new PollingStrategy(id, stateKind);
            }
        }


        public CaseReceiverId Id
        {
            get;
        }

        public RequestStateKind StateKind
        {
            get;
        }

        public ISubject<PollingState> ExternalTrigger
        {
            get;
        }


        public PollingState CreatePollingState(PollingContext context)
        {
            return CreatePollingState(context, new PollingStrategySettings(context));
        }

        public PollingState CreatePollingState(PollingContext context, PollingStrategySettings settings)
        {
            if (context.StateKind != this.StateKind)
            {
                throw new ArgumentException($"Wrong request state ({context.StateKind.FullName()}) : should be ({StateKind.FullName()})");
            }
            // A delay supplied by the context takes precedence. It produces a Running state
            // without touching the counter or checking the limits.
            if (context.TryGetExpectedDelay(out var delay))
            {
                return PollingState.Running(this, context, settings, delay);
            }
            try
            {
                // Both checks run before the Stopped test, and either may throw a
                // PollingException, which the catch turns into an Error state. Settings built by
                // the PollingStrategySettings constructor always throw on duration overflow, so
                // with them a duration overflow ends as Error rather than Paused.
                var durationOverflow = settings.CheckDurationOverflow(context.ActualStateDuration, StateKind);
                // Example: with MaxCount 3, the third call sees count 3 and overflows, giving
                // Paused, or Error when ThrowOnCountOverflow is set.
                var countOverflow = settings.CheckCountOverflow(Interlocked.Increment(ref count), StateKind);
                if (context.StateKind == RequestStateKind.Stopped)
                {
                    return PollingState.Stopped(this, context, settings);
                }
                else if (durationOverflow || countOverflow)
                {
                    return PollingState.Paused(this, context, settings);
                }
                else
                {
                    return PollingState.Running(this, context, settings, settings.BackoffStrategy(count));
                }
            }
            catch (Exception e)
            {
                return PollingState.Error(this, context, settings, e);
            }
        }


        public void Dispose()
        {
            (ExternalTrigger as IDisposable)?.Dispose();
        }

        public override string ToString()
        {
            return $"[{count}] {Id}:{StateKind}";
        }


        private PollingStrategy(CaseReceiverId id, RequestStateKind stateKind)
        {
            Id = id;
            StateKind = stateKind;
            ExternalTrigger = new Subject<PollingState>();
        }

        /// <summary>
        /// Starts at zero and is never reset; a change of state kind gets a new strategy and so a
        /// new count.
        /// </summary>
        private int count;
    }

}
