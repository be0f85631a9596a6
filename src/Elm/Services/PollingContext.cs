using Quanotra.Swissdec;
using Elm.Storage;
using System;
using System.Collections.Generic;
using Elm;

namespace Elm.Services
{
	public class PollingContext
	{
		/// <summary>
		/// Snapshot of one receipt's polling state at CurrentTime; all derived durations are
		/// measured from that time.
		/// </summary>
		public PollingContext(CaseReceiverId caseReceiverId, RequestStateKind stateKind, Int32 staffCount, DateTimeOffset currentTime, DateTimeOffset stateStartTime, DateTimeOffset? expectedAvailability)
		{
			this.Id = caseReceiverId;
			this.StateKind = stateKind;
			this.StaffCount = staffCount;
			this.CurrentTime = currentTime;
			this.StateStartTime = stateStartTime;
			this.ExpectedAvailability = expectedAvailability;
		}

		/// <summary>
		/// Gets the <see cref="CaseReceiverId"/>.
		/// </summary>
		public CaseReceiverId Id
		{
			get;
		}

		/// <summary>
		/// Gets the <see cref="RequestStateKind"/>.
		/// </summary>
		public RequestStateKind StateKind
		{
			get;
		}

		/// <summary>
		/// Gets the staff count.
		/// </summary>
		public Int32 StaffCount
		{
			get;
		}

		/// <summary>
		/// Gets the <see cref="DateTimeOffset"/> when the polling is occurring.
		/// </summary>
		public DateTimeOffset CurrentTime
		{
			get;
		}

		/// <summary>
		/// Gets the <see cref="DateTimeOffset"/> when the receipt has entered its current state.
		/// </summary>
		public DateTimeOffset StateStartTime
		{
			get;
		}

		/// <summary>
		/// Gets the expected availability <see cref="DateTimeOffset"/>.
		/// </summary>
		public DateTimeOffset? ExpectedAvailability
		{
			get;
		}

		/// <summary>
		/// Gets the <see cref="CaseSettings"/>.
		/// </summary>
		public CaseSettings CaseSettings => this.Id.CaseId.Settings;

		/// <summary>
		/// Gets the <see cref="PollingStrategyKind"/>.
		/// </summary>
		public PollingStrategyKind PollingStrategyKind => this.CaseSettings.PollingStrategyKind;

		/// <summary>
		/// Gets the <see cref="PollingRateKind"/>.
		/// </summary>
		public PollingRateKind PollingRateKind => this.CaseSettings.PollingRateKind;

		/// <summary>
		/// Gets the expected delay <see cref="TimeSpan"/> relative to current time.
		/// </summary>
		public TimeSpan? ExpectedDelay => !this.ExpectedAvailability.HasValue ? (TimeSpan?)null : this.ExpectedAvailability.Value - CurrentTime;

		/// <summary>
		/// Gets the actual state <see cref="TimeSpan"/> relative to current time.
		/// </summary>
		public TimeSpan ActualStateDuration => this.CurrentTime - this.StateStartTime;

		/// <summary>
		/// Tries the get expected delay <see cref="TimeSpan"/> if it exists and is greater or equal zero.
		/// </summary>
		/// <param name="delay">The delay <see cref="TimeSpan"/>.</param>
		/// <returns>The return value is <c>true</c> if the expected delay exists and is greater or equal zero, otherwise it is <c>false</c>. </returns>
		public Boolean TryGetExpectedDelay(out TimeSpan delay)
		{
			var optionalDelay = this.ExpectedDelay;
			// A delay that is already past counts as no delay, so callers never wait a negative
			// span; exactly zero is accepted.
			if (optionalDelay.HasValue && optionalDelay.Value >= TimeSpan.Zero)
			{
				delay = optionalDelay.Value;
				return true;
			}
			else
			{
				delay = TimeSpan.Zero;
				return false;
			}
		}

		/// <summary>
		/// Withes the specified <see cref="CurrentTime"/>.
		/// </summary>
		/// <param name="currentTime">The current time.</param>
		/// <returns>An equivalent <see cref="PollingContext"/> with new <see cref="CurrentTime"/>.</returns>
		public PollingContext With(DateTimeOffset currentTime)
		{
			// Only the time moves, so ExpectedDelay and ActualStateDuration are recomputed against
			// the new time.
			return new PollingContext(this.Id, this.StateKind, this.StaffCount, currentTime, this.StateStartTime, this.ExpectedAvailability);
		}

		public override string ToString()
		{
			return string.Join(", ", this.ToStringAtoms());
		}

		private IEnumerable<String> ToStringAtoms()
		{
			yield return $"{nameof(StateKind)} = {StateKind}";
			yield return $"{nameof(StaffCount)} = {StaffCount}";
			yield return $"ActualStateDuration = " + Alririo.TimeSpanEx.Format(ActualStateDuration);

			// The expected delay appears only when an expected availability is known.
			if (this.ExpectedDelay.HasValue)
			{
				yield return $"ExpectedDelay = " + Alririo.TimeSpanEx.Format(ExpectedDelay.Value);
			}
		}
	}
}
