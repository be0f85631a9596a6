using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Alririo;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// The states the HTTP hooks of <see cref="PivConnectionMonitor"/> report: a status code of
    /// the last answer (if any) and whether the server was reached.
    /// </summary>
    public static partial class ConnectionState
    {
        /// <summary>
        /// The server answered with a failure status, or could not be reached. Without an exception
        /// one is made from the status code, so an offline state always carries its cause.
        /// </summary>
        public static IConnectionState Offline(HttpStatusCode? statusCode, DateTimeOffset localTime, Exception exception = null)
            => new OfflineState(localTime, exception ?? StatusException(statusCode));

        /// <summary>
        /// A failure while talking to the server; <paramref name="isOnline"/> tells whether the
        /// server was reached (null: unknown).
        /// </summary>
        public static IConnectionState Error(HttpStatusCode? statusCode, DateTimeOffset localTime, Exception exception, bool? isOnline = null)
            => new ErrorState(statusCode, localTime, exception ?? StatusException(statusCode), isOnline);

        public static IConnectionState Error(DateTimeOffset localTime, Exception exception, bool? isOnline)
            => Error(null, localTime, exception, isOnline);

        private static Exception StatusException(HttpStatusCode? statusCode)
            => statusCode == null
                ? new HttpRequestException("No response from the service.")
                : new HttpRequestException($"Response status code does not indicate success: {(int) statusCode.Value} ({statusCode.Value}).");

        private partial class OnlineState
        {
            public DateTimeOffset LocalTime => dualTime.Local;
            public DateTimeOffset? ServerTime => dualTime.Server;
        }

        /// <summary>
        /// A failure with its exception. The status is online when the server was reached (a SOAP
        /// fault), else offline; it is never ready.
        /// </summary>
        private class ErrorState : IConnectionState, IEquatable<IConnectionState>
        {
            public ErrorState(HttpStatusCode? statusCode, DateTimeOffset localTime, Exception exception, bool? isOnline)
            {
                StatusCode = statusCode;
                LocalTime = localTime;
                Exception = exception;
                IsOnline = isOnline;
            }

            public HttpStatusCode? StatusCode { get; }
            public bool? IsOnline { get; }
            public bool IsReady => false;
            public ConnectionStatus Status => IsOnline == true ? ConnectionStatus.Online : ConnectionStatus.Offline;
            public DateTimeOffset LocalTime { get; }
            public DateTimeOffset? ServerTime => null;
            public TimeSpan? TransmissionLatency => null;
            public Exception Exception { get; }

            public override string ToString()
                => string.Join(", ", ToStringAtoms);

            public override int GetHashCode()
                => Exception.GetHashCode() ^ LocalTime.GetHashCode();

            public override bool Equals(object obj)
                => Equals(obj as IConnectionState);

            public bool Equals(IConnectionState other)
                => other is ErrorState && IsOnline == other.IsOnline && Exception.Equals(other.Exception) && LocalTime == other.LocalTime;

            private IEnumerable<string> ToStringAtoms
            {
                get
                {
                    yield return $"{Status} (error)";
                    yield return $"Local: {LocalTime.ToStringFullDateTimeWithMilliseconds()}";
                    if (StatusCode != null)
                    {
                        yield return $"HTTP {(int) StatusCode.Value}";
                    }
                    yield return Exception.Message;
                }
            }
        }
    }
}
