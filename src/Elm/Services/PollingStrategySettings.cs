/*
 * Derives the polling limits for one context when constructed: options, cycle length, maximum
 * duration, maximum count and a backoff function, each chosen from the rate kind and the request
 * state kind. PollingStrategy calls the two Check methods on every poll. Depending on the options,
 * they report an overflow or throw a PollingException wrapping a TimeoutException. PollingStrategy
 * also asks BackoffStrategy for the next delay, and PollingState uses GetRemainingDuration to size
 * the wait of paused and stopped states. With a non-fast rate, any state kind other than None,
 * Submitted, Ready, Stopped and Failed makes the constructor throw InvalidOperationException.
 */
using Alririo;
using Quanotra.Swissdec;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elm.Services
{
    public class PollingStrategySettings
    {
        public PollingStrategySettings(PollingContext context)
        {
            Options = GetOptions(context);
            Cycle = GetCycle(context);
            MaxDuration = GetMaxDuration(context);
            MaxCount = GetMaxCount(context);
            // Cycle is computed first because the backoff function scales it.
            BackoffStrategy = GetBackoff(context, Cycle);
        }


        public int? MaxCount
        {
            get;
        }

        public TimeSpan Cycle
        {
            get;
        }

        public TimeSpan? MaxDuration
        {
            get;
        }

        public Func<int, TimeSpan> BackoffStrategy
        {
            get;
        }

        public PollingStrategyOptions Options
        {
            get;
        }

        public bool ThrowOnCountOverflow
        {
            get
            {
                return (Options & PollingStrategyOptions.ThrowOnCountOverflow) != 0;
            }
        }

        public bool ThrowOnDurationOverflow
        {
            get
            {
                return (Options & PollingStrategyOptions.ThrowOnDurationOverflow) != 0;
            }
        }


        public override string ToString()
        {
            return string.Join(", ", ToStringAtoms);
        }

        public TimeSpan? GetRemainingDuration(TimeSpan actualDuration)
        {
            // Example: MaxDuration 7 days with 3 days spent gives 4 days. At or past the maximum,
            // or with no maximum, the result is null.
            if (MaxDuration.HasValue && actualDuration < MaxDuration.Value)
            {
                return MaxDuration.Value - actualDuration;
            }
            else
            {
                return null;
            }
        }

        public bool CheckDurationOverflow(TimeSpan actualDuration, RequestStateKind stateKind)
        {
            // The boundary counts as overflow: a duration exactly equal to MaxDuration already
            // overflows.
            if (MaxDuration.HasValue && actualDuration >= MaxDuration.Value)
            {
                if (ThrowOnDurationOverflow)
                {
                    throw new PollingException(new TimeoutException($"{stateKind.FullName()} state exceeds {MaxDuration.Value.Format().Trim()}"));
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckCountOverflow(int count, RequestStateKind stateKind)
        {
            // A MaxCount of 0 makes any count overflow, which is how the Stopped state behaves at
            // the normal rate.
            if (MaxCount.HasValue && count >= MaxCount.Value)
            {
                if (ThrowOnCountOverflow)
                {
                    throw new PollingException(new TimeoutException($"{stateKind.FullName()} state exceeds {MaxCount} * {Cycle.Format().Trim()}"));
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private IEnumerable<string> ToStringAtoms
        {
            get
            {
                yield return $"{nameof (Cycle)} = {Cycle}";
                yield return $"{nameof(Options)} = {Options}";
                if (MaxCount.HasValue)
                {
                    yield return $"{nameof(MaxCount)} = {MaxCount}";
                }
                if (MaxDuration.HasValue)
                {
                    yield return $"{nameof(MaxDuration)} = {MaxDuration}";
                }
            }
        }

        private static PollingStrategyOptions GetOptions(PollingContext context)
        {
            // Duration overflow always throws; the Custom strategy kind also throws on count
            // overflow instead of pausing.
            var options = PollingStrategyOptions.ThrowOnDurationOverflow;
            if (context.PollingStrategyKind == PollingStrategyKind.Custom)
            {
                options |= PollingStrategyOptions.ThrowOnCountOverflow;
            }
            return options;
        }

        private static TimeSpan GetCycle(PollingContext context)
        {
            // The fast rate is read from CaseSettings here, whereas the other getters read
            // PollingRateKind on the context itself.
            if (context.CaseSettings.PollingRateKind == PollingRateKind.Fast)
            {
                return TimeSpan.FromSeconds(1);
            }
            switch (context.StateKind)
            {
                case RequestStateKind.None:
                    return TimeSpan.FromSeconds(1);
                case RequestStateKind.Submitted:
                    // Scales with staff size at 0.06 s per employee, never below 10 s. Example:
                    // 1000 staff give 60 s; 100 staff give 6 s, which is raised to 10 s.
                    return TimeSpan.FromSeconds(Math.Max(10d, context.StaffCount * 60d / 1000d));
                case RequestStateKind.Ready:
                case RequestStateKind.Stopped:
                case RequestStateKind.Failed:
                    return TimeSpan.FromSeconds(1);
                default:
                    // Other kinds get a zero cycle, which makes every backoff delay zero.
                    return TimeSpan.Zero;
            }
        }

        private static TimeSpan? GetMaxDuration(PollingContext context)
        {
            if (context.PollingRateKind == PollingRateKind.Fast)
            {
                switch (context.StateKind)
                {
                    default:
                        // With a fast rate, every state kind gets the count-based limit from
                        // MaxDurationFastDefault.
                        return MaxDurationFastDefault(context);
                }
            }
            switch (context.StateKind)
            {
                case RequestStateKind.None:
                case RequestStateKind.Submitted:
                    return TimeSpan.FromDays(7);
                case RequestStateKind.Ready:
                case RequestStateKind.Stopped:
                case RequestStateKind.Failed:
                    return null;
                default:
                    throw new InvalidOperationException();
            }
        }

        private static int? GetMaxCount(PollingContext context)
        {
            if (context.PollingRateKind == PollingRateKind.Fast)
            {
                switch (context.StateKind)
                {
                    case RequestStateKind.Stopped:
                        return null;
                    default:
                        return 3;
                }
            }
            switch (context.StateKind)
            {
                case RequestStateKind.None:
                case RequestStateKind.Submitted:
                    return 3;
                case RequestStateKind.Stopped:
                    // Zero lets the very first check in the Stopped state overflow.
                    return 0;
                case RequestStateKind.Ready:
                case RequestStateKind.Failed:
                    return null;
                default:
                    throw new InvalidOperationException();
            }
        }

        private static Func<int, TimeSpan> GetBackoff(PollingContext context, TimeSpan cycle)
        {
            // The closure captures the context and cycle, so the multiplier is looked up on each
            // call. Example: a 10 s cycle with multiplier 1 gives 10 s for every poll.
            return count => TimeSpan.FromSeconds(GetBackoffMultiplier(context, count) * cycle.TotalSeconds);
        }

        private static int GetBackoffMultiplier(PollingContext context, int count)
        {
            if (context.PollingRateKind == PollingRateKind.Fast)
            {
                switch (context.StateKind)
                {
                    default:
                        return 1;
                }
            }
            switch (context.StateKind)
            {
                case RequestStateKind.None:
                case RequestStateKind.Submitted:
                    return 1;
                case RequestStateKind.Failed:
                    // Failed doubles with each poll: counts 1, 2 and 3 give 1, 2 and 4 cycles.
                    // Ready starts three steps further, so count 1 gives 8 cycles. Stopped is not
                    // handled here, but PollingStrategy returns a Stopped state before it asks for
                    // backoff.
                    return Square(count);
                case RequestStateKind.Ready:
                    return Square(count + 3);
                default:
                    throw new InvalidOperationException();
            }
        }

        private static int Square(int count)
        {
            // Computes 2^(count-1). The count is capped at 31, so the shift is at most 30, and the
            // result is capped at 18000 cycles. Example: count 16 would give 32768 and is cut to
            // 18000.
            return Math.Min(18 * 1000, 1 << (Math.Min(count, 31) - 1));
        }

        private static TimeSpan MaxDurationFastDefault(PollingContext context)
        {
            // Falls back to 3 when the fast count is unlimited, as for Stopped. Example: count 3
            // and a 1 s cycle give 3 × max(1.5, 1.5) = 4.5 s; a 10 s cycle gives 3 × 10.5 = 31.5
            // s.
            var count = GetMaxCount(context) ?? 3;
            var cycle = GetCycle(context).TotalSeconds;
            return TimeSpan.FromSeconds(count * Math.Max(cycle + 0.5, 1.5));
        }
    }

}
