/*
 * A snapshot of what a polling decision needs for one case receiver: the request state, staff
 * count, the current time, when the state began and an optional expected availability. Delays are
 * derived from these on each read. The polling strategy and rate come from the case settings,
 * reached through the id. The type is immutable; With produces a copy at a new current time so the
 * same state can be evaluated again later.
 */
using System;
using System.Collections.Generic;

using Alririo;

using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Services
{
    public class PollingContext
    {
        public PollingContext(CaseReceiverId caseReceiverId, RequestStateKind stateKind, int staffCount, DateTimeOffset currentTime, DateTimeOffset stateStartTime, DateTimeOffset? expectedAvailability)
        {
            this.Id = caseReceiverId;
            this.StateKind = stateKind;
            this.StaffCount = staffCount;
            this.CurrentTime = currentTime;
            this.StateStartTime = stateStartTime;
            this.ExpectedAvailability = expectedAvailability;
        }

        public CaseReceiverId Id
        {
            get;
        }

        public RequestStateKind StateKind
        {
            get;
        }

        public int StaffCount
        {
            get;
        }

        public DateTimeOffset CurrentTime
        {
            get;
        }

        public DateTimeOffset StateStartTime
        {
            get;
        }

        public DateTimeOffset? ExpectedAvailability
        {
            get;
        }

        public CaseSettings CaseSettings
        {
            get
            {
                return this.Id.CaseId.Settings;
            }
        }

        public PollingStrategyKind PollingStrategyKind
        {
            get
            {
                return this.CaseSettings.PollingStrategyKind;
            }
        }
        public PollingRateKind PollingRateKind
        {
            get
            {
                return this.CaseSettings.PollingRateKind;
            }
        }

        public TimeSpan? ExpectedDelay
        {
            get
            {
                if (this.ExpectedAvailability.HasValue)
                {
                    // Example: availability at 10:05 and current time 10:00 give 5 minutes. Once
                    // that time has passed, the result is negative.
                    return this.ExpectedAvailability.Value - this.CurrentTime;
                }
                else
                {
                    return null;
                }
            }
        }

        public TimeSpan ActualStateDuration
        {
            get
            {
                // Example: a state that began at 09:30, read at 10:00, gives 30 minutes.
                return this.CurrentTime - this.StateStartTime;
            }
        }

        public bool TryGetExpectedDelay(out TimeSpan delay)
        {
            var value = this.ExpectedDelay;

            // A missing delay returns false with Zero. So does a negative one, such as
            // availability at 09:58 checked at 10:00. A delay of exactly zero counts as available
            // now and returns true.
            if (value != null && value.Value >= TimeSpan.Zero)
            {
                delay = value.Value;
                return true;
            }
            else
            {
                delay = TimeSpan.Zero;
                return false;
            }
        }

        public PollingContext With(DateTimeOffset currentTime)
        {
            // Every value except the current time is carried over, so ExpectedDelay and
            // ActualStateDuration shift with the new time.
            return new PollingContext (
                this.Id,
                this.StateKind,
                this.StaffCount,
                currentTime,
                this.StateStartTime,
                this.ExpectedAvailability);
        }

        public override string ToString()
        {
            return string.Join (", ", this.ToStringAtoms ());
        }

        private IEnumerable<string> ToStringAtoms()
        {
            yield return string.Format ("{0} = {1}", "StateKind", this.StateKind);
            yield return string.Format ("{0} = {1}", "StaffCount", this.StaffCount);
            yield return "ActualStateDuration = " + TimeSpanEx.Format (this.ActualStateDuration);

            // ExpectedDelay is left out when no availability is known, and a negative value is
            // printed as it is.
            if (this.ExpectedDelay != null)
            {
                yield return "ExpectedDelay = " + TimeSpanEx.Format (this.ExpectedDelay.Value);
            }
        }
    }
}
