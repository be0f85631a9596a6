/*
 * Models the result of a connection check as immutable IConnectionState values: a shared Checking
 * instance, Online with local and server times plus latency, Offline with the failure, and
 * TimeMismatch built from a TimeMismatchException. Callers create states only through the
 * ConnectionState factory methods. Error maps a caught exception to TimeMismatch or Offline, but
 * rethrows it when it carries an HTTP 404 response. IsReady is true only for Online, so a time
 * mismatch counts as online but not ready. Each state type has its own equality: Checking by
 * reference, Online by its two times, Offline by its exception and local time, and TimeMismatch by
 * its exception alone.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Alririo;
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Services
{
    public enum ConnectionStatus
    {
        Checking,
        Online,
        Offline,
        TimeMismatch,
    }

    public interface IConnectionState : IEquatable<IConnectionState>
    {
        /// <summary>
        /// Null while checking, true for Online and TimeMismatch, false for Offline.
        /// </summary>
        bool? IsOnline { get; }
        bool IsReady { get; }

        ConnectionStatus Status { get; }
        DateTimeOffset LocalTime { get; }
        DateTimeOffset? ServerTime { get; }
        TimeSpan? TransmissionLatency { get; }

        Exception Exception { get; }
    }

    public static partial class ConnectionState
    {
        /// <summary>
        /// Returns the same instance every time, which is what lets CheckingState compare by
        /// reference.
        /// </summary>
        public static IConnectionState Checking() => CheckingInstance;

        private static readonly IConnectionState CheckingInstance = new CheckingState();

        /// <summary>
        /// Uses the single time as both the local and the server time, with zero latency.
        /// </summary>
        public static IConnectionState Online(DateTimeOffset time)
            => new OnlineState(new DualTime(time, time), TimeSpan.Zero);

        public static IConnectionState Online(DateTimeOffset localTime, DateTimeOffset serverTime, TimeSpan latency)
            => new OnlineState(new DualTime(localTime, serverTime), latency);

        public static IConnectionState Offline(DateTimeOffset localTime, Exception exception)
            => new OfflineState(localTime, exception);

        /// <summary>
        /// The TimeMismatchException carries both times; the state itself only adds the latency.
        /// </summary>
        public static IConnectionState TimeMismatch(DateTimeOffset localTime, DateTimeOffset serverTime, TimeSpan latency)
            => TimeMismatch(new TimeMismatchException(new DualTime(localTime, serverTime)), latency);

        public static IConnectionState Error(DateTimeOffset localTime, Exception exception)
        {
            switch (exception)
            {
                case TimeMismatchException tme:

                    // Latency is the error time minus the exception's local time. For example, an
                    // error at 10:00:02 against a local time of 10:00:00 gives 2 seconds.
                    return TimeMismatch(tme, localTime - tme.LocalTime);

                default:

                    // statusCode is set only when the exception is a WebException whose Response
                    // is an HttpWebResponse. Any other exception leaves it null and falls through
                    // to Offline.
                    var statusCode = ((exception as WebException)?.Response as HttpWebResponse)?.StatusCode;

                    // A 404 is rethrown instead of becoming an Offline state, so callers of Error
                    // must be ready to catch it.
                    if (statusCode == HttpStatusCode.NotFound)
                    {
                        throw exception;
                    }

                    return Offline(localTime, exception);
            }
        }

        private static IConnectionState TimeMismatch(TimeMismatchException exception, TimeSpan latency)
            => new TimeMismatchState(exception, latency);

        private class CheckingState : IConnectionState, IEquatable<IConnectionState>
        {
            public bool? IsOnline => null;
            public bool IsReady => false;
            public ConnectionStatus Status => ConnectionStatus.Checking;
            /// <summary>
            /// No times exist while checking, so reading any of them throws
            /// InvalidOperationException. Check Status or IsOnline first.
            /// </summary>
            public DateTimeOffset LocalTime => throw new InvalidOperationException();
            public DateTimeOffset? ServerTime => throw new InvalidOperationException();
            public TimeSpan? TransmissionLatency => throw new InvalidOperationException();
            public Exception Exception => null;

            public override string ToString()
                => Status.ToString();

            /// <summary>
            /// Hash and equality use object identity, which matches the single shared instance.
            /// </summary>
            public override int GetHashCode()
                => base.GetHashCode();

            public override bool Equals(object obj)
                => ReferenceEquals(this, obj);
          
            public bool Equals(IConnectionState other)
                => ReferenceEquals(this, other);
        }

        private partial class OnlineState : IConnectionState, IEquatable<IConnectionState>
        {
            public OnlineState(DualTime dualTime, TimeSpan latency)
            {
                this.dualTime = dualTime;
                this.TransmissionLatency = latency;
            }

            public bool? IsOnline => true;
            public bool IsReady => true;

            public ConnectionStatus Status => ConnectionStatus.Online;
            public TimeSpan? TransmissionLatency { get; private set; }
            public Exception Exception => null;

            public override string ToString()
                => string.Join(", ", ToStringAtoms);

            public override int GetHashCode()
                => dualTime.GetHashCode();

            public override bool Equals(object obj)
                => Equals(obj as IConnectionState);

            /// <summary>
            /// Two online states are equal when both of their times match. Latency is ignored, so
            /// the same times with different latencies compare equal.
            /// </summary>
            public bool Equals(IConnectionState other)
                => other is OnlineState && ServerTime == other.ServerTime && LocalTime == other.LocalTime;

            private IEnumerable<string> ToStringAtoms
            {
                get
                {
                    yield return Status.ToString();
                    yield return dualTime.ToString();
                    // The constructor always assigns TransmissionLatency from a non-nullable
                    // TimeSpan, so reading Value here does not throw.
                    yield return $"Latency: {TransmissionLatency.Value.Format()}";
                }
            }

            private readonly DualTime dualTime;
        }

        private class OfflineState : IConnectionState, IEquatable<IConnectionState>
        {
            public OfflineState(DateTimeOffset localTime, Exception exception)
            {
                LocalTime = localTime;
                Exception = exception;
            }

            public bool? IsOnline => false;
            public bool IsReady => false;
            public ConnectionStatus Status => ConnectionStatus.Offline;
            public DateTimeOffset LocalTime { get; private set; }
            public DateTimeOffset? ServerTime => null;
            public TimeSpan? TransmissionLatency => null;
            public Exception Exception { get; private set; }

            public override string ToString()
                => string.Join(", ", ToStringAtoms);

            /// <summary>
            /// XORs the hashes of the same two fields that Equals compares.
            /// </summary>
            public override int GetHashCode()
                => Exception.GetHashCode() ^ LocalTime.GetHashCode();

            public override bool Equals(object obj)
                => Equals(obj as IConnectionState);

            /// <summary>
            /// Two offline states are equal only when the exceptions are equal by their Equals
            /// method and the local times match.
            /// </summary>
            public bool Equals(IConnectionState other)
                => other is OfflineState && Exception.Equals(other.Exception) && LocalTime == other.LocalTime;

            private IEnumerable<string> ToStringAtoms
            {
                get
                {
                    yield return Status.ToString();
                    yield return $"Local: {LocalTime.ToStringFullDateTimeWithMilliseconds()}";
                    yield return Exception.Message;
                }
            }
        }

        private class TimeMismatchState : IConnectionState, IEquatable<IConnectionState>
        {
            public TimeMismatchState(TimeMismatchException exception, TimeSpan latency)
            {
                timeMismatchException = exception;
                this.TransmissionLatency = latency;
            }

            /// <summary>
            /// The server time is known in this state, so IsOnline is true, but IsReady stays false
            /// until the clocks agree.
            /// </summary>
            public bool? IsOnline => true;
            public bool IsReady => false;

            public ConnectionStatus Status => ConnectionStatus.TimeMismatch;
            /// <summary>
            /// The local and server times are read from the exception rather than stored a second
            /// time.
            /// </summary>
            public DateTimeOffset LocalTime => timeMismatchException.LocalTime;
            public DateTimeOffset? ServerTime => timeMismatchException.ServerTime;
            public TimeSpan? TransmissionLatency { get; private set; }
            public Exception Exception => timeMismatchException;

            public override string ToString()
                => string.Join(", ", ToStringAtoms);

            public override int GetHashCode()
                => Exception.GetHashCode();

            public override bool Equals(object obj)
                => Equals(obj as IConnectionState);

            /// <summary>
            /// Equality and hash depend only on the exception, so latency never affects them.
            /// </summary>
            public bool Equals(IConnectionState other)
                => other is TimeMismatchState && Exception.Equals(other.Exception);

            private IEnumerable<string> ToStringAtoms
            {
                get
                {
                    yield return Status.ToString();
                    yield return timeMismatchException.Message;
                    yield return $"Latency: {TransmissionLatency.Value.Format()}";
                }
            }

            private readonly TimeMismatchException timeMismatchException;
        }
    }
}
