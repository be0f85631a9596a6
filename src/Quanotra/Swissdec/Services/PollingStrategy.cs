/*
 * Decides the next polling state for one case receiver in one pollable request state. It counts
 * polls across calls and exposes a subject through which outside code can cut a scheduled wait
 * short.
 */
using System;
using System.Reactive.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Services
{
	public class PollingStrategy : IDisposable
	{
		private			PollingStrategy(CaseReceiverId id, RequestStateKind stateKind)
		{
			this.Id						= id;
			this.StateKind				= stateKind;
			this.ExternalTrigger		= new Subject<PollingState> ();
		}

		/// <summary>
		/// Rejects kinds that are not pollable, so every strategy is bound to a pollable kind.
		/// </summary>
		public static PollingStrategy		Create(CaseReceiverId id, RequestStateKind stateKind)
		{
			if (!stateKind.IsPollable ())
			{
				throw new InvalidOperationException (string.Format ("{0} is not pollable", stateKind));
			}

			return new PollingStrategy (id, stateKind);
		}

		public CaseReceiverId					Id
		{
			get;
		}

		public RequestStateKind					StateKind
		{
			get;
		}

		/// <summary>
		/// Scheduled Paused and strategy-backed Running states race their delay against the first
		/// state pushed here.
		/// </summary>
		public ISubject<PollingState>			ExternalTrigger
		{
			get;
		}

		public PollingState						CreatePollingState(PollingContext context)
		{
			return this.CreatePollingState (context, new PollingStrategySettings (context));
		}

		/// <summary>
		/// A context that reports an expected delay gets Running with that delay, and neither the
		/// count nor the limits are touched. Otherwise each call adds one to count before the limit
		/// checks, so with a MaxCount of 3 the third counted call overflows: Paused, or Error when
		/// count overflow is set to throw. Exceptions from the checks or the backoff become an
		/// Error state that carries the exception.
		/// </summary>
		public PollingState						CreatePollingState(PollingContext context, PollingStrategySettings settings)
		{
			if (context.StateKind != this.StateKind)
			{
				throw new ArgumentException ("Wrong request state (" + context.StateKind.FullName () + ") : should be (" + this.StateKind.FullName () + ")");
			}
			
			if (context.TryGetExpectedDelay (out var expectedDelay))
			{
				return PollingState.Running (this, context, settings, expectedDelay);
			}
	
			try
			{
				var durationOverflow = settings.CheckDurationOverflow (context.ActualStateDuration, this.StateKind);
				var countOverflow    = settings.CheckCountOverflow (Interlocked.Increment (ref this.count), this.StateKind);

				// A terminated state is checked after both limit checks on purpose, so a throwing
				// limit still becomes an Error state.
				if (!context.StateKind.IsPollable ())
				{
					return PollingState.Stopped (this, context, settings);
				}
				else if (countOverflow || durationOverflow)
				{
					return PollingState.Paused (this, context, settings);
				}

				return PollingState.Running (this, context, settings, settings.BackoffStrategy (this.count));
			}
			catch (Exception e)
			{
				return PollingState.Error (this, context, settings, e);
			}
		}

		/// <summary>
		/// Disposes the trigger subject, after which it no longer accepts states.
		/// </summary>
		public void Dispose()
		{
			(ExternalTrigger as IDisposable)?.Dispose ();
		}

		public override string					ToString()
		{
			return string.Format ("[{0}] {1}:{2}", this.count, this.Id, this.StateKind);
		}

		/// <summary>
		/// Polls counted past the expected-delay shortcut; shared by all calls on this instance and
		/// changed only through Interlocked.Increment.
		/// </summary>
		private int count;
	}
}
