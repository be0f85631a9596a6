/*
 * Derives the polling limits for one context: the cycle between polls, an optional maximum
 * duration and count, the throw-or-report options, and a backoff function that scales the cycle by
 * the poll count. Every value is computed once in the constructor from the context's state kind,
 * rate kind and strategy kind. The strategy calls the two Check methods on each counted poll to
 * choose between running, pausing and error. PollingState uses GetRemainingDuration to time paused
 * and stopped waits.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Alririo;

namespace Quanotra.Swissdec.Services
{
	public class PollingStrategySettings
	{
		public PollingStrategySettings(PollingContext context)
		{
			this.Options = PollingStrategySettings.GetOptions (context);
			this.Cycle = PollingStrategySettings.GetCycle (context);
			this.MaxDuration = PollingStrategySettings.GetMaxDuration (context);
			this.MaxCount = PollingStrategySettings.GetMaxCount (context);
			// Cycle must already be set here, because the backoff closure captures its value.
			this.BackoffStrategy = PollingStrategySettings.GetBackoff (context, this.Cycle);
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
				return (this.Options & PollingStrategyOptions.ThrowOnCountOverflow) != 0;
			}
		}

		public bool ThrowOnDurationOverflow
		{
			get
			{
				return (this.Options & PollingStrategyOptions.ThrowOnDurationOverflow) != 0;
			}
		}

		public override string ToString()
		{
			return string.Join (", ", this.ToStringAtoms);
		}

		/// <summary>
		/// MaxDuration 7 days with 3 days elapsed gives 4 days; with no maximum, or with elapsed
		/// time at or past it, the result is null.
		/// </summary>
		public TimeSpan? GetRemainingDuration(TimeSpan actualDuration)
		{
			if (this.MaxDuration.HasValue &&
				(actualDuration < this.MaxDuration.Value))
			{
				return this.MaxDuration.Value - actualDuration;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Reaching the maximum exactly counts as overflow. GetOptions always sets
		/// ThrowOnDurationOverflow, so with settings built here a reached maximum throws a
		/// PollingException instead of returning true.
		/// </summary>
		public bool CheckDurationOverflow(TimeSpan actualDuration, RequestStateKind stateKind)
		{
			if (this.MaxDuration.HasValue &&
				actualDuration >= this.MaxDuration.Value)
			{
				if (this.ThrowOnDurationOverflow)
				{
					throw new PollingException (new TimeoutException (stateKind.FullName () + " state exceeds " + this.MaxDuration.Value.Format ().Trim ()));
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// count is the poll number after increment, so MaxCount 3 overflows on the third poll.
		/// </summary>
		public bool CheckCountOverflow(int count, RequestStateKind stateKind)
		{
			if (this.MaxCount.HasValue &&
				count >= this.MaxCount.Value)
			{
				if (this.ThrowOnCountOverflow)
				{
					throw new PollingException (new TimeoutException (string.Format ("{0} state exceeds {1} * {2}", stateKind.FullName (), this.MaxCount, this.Cycle.Format ().Trim ())));
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Limits that are not set are left out of the joined text.
		/// </summary>
		private IEnumerable<string> ToStringAtoms
		{
			get
			{
				yield return string.Format ("{0} = {1}", "Cycle", this.Cycle);
				yield return string.Format ("{0} = {1}", "Options", this.Options);
				if (this.MaxCount.HasValue)
				{
					yield return string.Format ("{0} = {1}", "MaxCount", this.MaxCount);
				}
				if (this.MaxDuration.HasValue)
				{
					yield return string.Format ("{0} = {1}", "MaxDuration", this.MaxDuration);
				}
			}
		}

		/// <summary>
		/// Duration overflow always throws; count overflow throws only for the ErrorOnTimeout
		/// strategy kind, and otherwise CheckCountOverflow just returns true.
		/// </summary>
		private static PollingStrategyOptions GetOptions(PollingContext context)
		{
			var result = PollingStrategyOptions.ThrowOnDurationOverflow;

			if (context.PollingStrategyKind == PollingStrategyKind.ErrorOnTimeout)
			{
				result |= PollingStrategyOptions.ThrowOnCountOverflow;
			}
	    
			return result;
		}

		private static TimeSpan GetCycle(PollingContext context)
		{
			//	Kle: 60 sec for 1000 Budget Calls approximately
			//	=> 10 min for 10k Budget Calls
			
			if (context.CaseSettings.PollingRateKind == PollingRateKind.Fast)
			{
				return TimeSpan.FromSeconds (0.100);
			}

			switch (context.StateKind)
			{
				case RequestStateKind.ValidityPlausibilityChecking:
				case RequestStateKind.Pending:    return TimeSpan.FromSeconds (1);
				// At 5000 staff this gives 300 s; below about 167 staff the 10 s floor applies.
				case RequestStateKind.Processing: return TimeSpan.FromSeconds (System.Math.Max (10, context.StaffCount * 60 / 1000.0));
				case RequestStateKind.JobFinished:
				case RequestStateKind.Error:
				case RequestStateKind.Success:    return TimeSpan.FromSeconds (1);
				case RequestStateKind.CompletionReleaseIsMissing:  return TimeSpan.FromSeconds (1);
				case RequestStateKind.NotSupported:  return TimeSpan.FromSeconds (1);
				default: return TimeSpan.Zero;
			}
		}

		private static TimeSpan? GetMaxDuration(PollingContext context)
		{
			if (context.PollingRateKind == PollingRateKind.Fast)
			{
				return PollingStrategySettings.MaxDurationFastDefault (context);
			}

			switch (context.StateKind)
			{
				case RequestStateKind.ValidityPlausibilityChecking:
				case RequestStateKind.Pending:    return TimeSpan.FromDays (7);
				case RequestStateKind.Processing: return TimeSpan.FromDays (7);

				case RequestStateKind.JobFinished:
				case RequestStateKind.Error:
				case RequestStateKind.Success:    return null;
				case RequestStateKind.CompletionReleaseIsMissing:  return null;
				case RequestStateKind.NotSupported:  return null;

				// Unlisted kinds throw, and since the constructor calls this, building settings
				// for them fails.
				default: throw new InvalidOperationException ();
			}
		}

		//	<https://www.swissdec.ch/files/sites/1/Release-Migration-Nachweise/Release8.2.1/E-BV_0_Impl_G_D_V8.2.1-ADVEMP_Asynchron_Prozess_202318.pdf>
		//	Errors in forecast calculation:
		//	Normally the processing ends with flagERR closure unless the calculation is performed after the
		//	requested period (end date>bdDate). In this case, three error messages are transmitted three times before the
		//	processing is explicitly closed with flagERR closure (see section 4.1.2).
		private static int? GetMaxCount(PollingContext context)
		{
			// Fast polling allows three polls for pollable kinds and sets no limit otherwise.
			if (context.PollingRateKind == PollingRateKind.Fast)
			{
				if (!context.StateKind.IsPollable ())
				{
					return null;
				}
				return 3;
			}

			switch (context.StateKind)
			{
				case RequestStateKind.ValidityPlausibilityChecking:
				case RequestStateKind.Pending:    return 3;
				case RequestStateKind.Processing: return 3;

				case RequestStateKind.JobFinished:
				case RequestStateKind.Error:
				// Zero makes CheckCountOverflow report or throw on the first counted poll.
				case RequestStateKind.Success:    return 0;

				// No count limit for these two kinds; their backoff grows instead.
				case RequestStateKind.CompletionReleaseIsMissing:  return null;
				case RequestStateKind.NotSupported:  return null;

				default: throw new InvalidOperationException ();
			}
		}

		private static Func<int, TimeSpan> GetBackoff(PollingContext context, TimeSpan cycle)
		{
			// Seconds are the multiplier times the cycle: CompletionReleaseIsMissing with a 1 s
			// cycle waits 16 s at count 5.
			return count => TimeSpan.FromSeconds (PollingStrategySettings.GetBackoffMultiplier (context, count) * cycle.TotalSeconds);
		}

		private static int GetBackoffMultiplier(PollingContext context, int count)
		{
			// Fast polling never backs off.
			if (context.PollingRateKind == PollingRateKind.Fast)
			{
				return 1;
			}

			switch (context.StateKind)
			{
				case RequestStateKind.ValidityPlausibilityChecking:
				case RequestStateKind.Pending:    return 1;
				case RequestStateKind.Processing: return 1;

				// Doubles on each poll: counts 1, 2, 3 give 1, 2, 4 cycles. NotSupported starts three
				// steps further on, at 8.
				case RequestStateKind.CompletionReleaseIsMissing:  return PollingStrategySettings.Square (count);
				case RequestStateKind.NotSupported:  return PollingStrategySettings.Square (count + 3);

				// Kinds without a backoff rule throw here; inside CreatePollingState that becomes
				// an Error state.
				default: throw new InvalidOperationException ();
			}
		}

		/// <summary>
		/// Count 15 gives 16384 cycles; count 16 would give 32768 and is capped to 18000.
		/// </summary>
		private static int Square(int count)
		{
			// The shift is capped at 30 so it cannot reach the sign bit. The result is capped at
			// 18000 cycles. A count of 0 would shift by -1, which C# masks to 31.
			return Math.Min (18000, 1 << (Math.Min (count, 31) - 1));
		}

		private static TimeSpan MaxDurationFastDefault(PollingContext context)
		{
			var maxCount = PollingStrategySettings.GetMaxCount (context) ?? 3;
			var cycleSeconds = PollingStrategySettings.GetCycle (context).TotalSeconds;

			// With the 0.1 s fast cycle each poll is credited 1.5 s, so three polls give 4.5 s.
			return TimeSpan.FromSeconds (maxCount * Math.Max (cycleSeconds + 0.5, 1.5));
		}
	}
}
