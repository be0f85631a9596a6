/*
 * Writes the send time into outgoing Ping and CheckInteroperability requests and reads the
 * server's time back from their replies; any other message passes through unstamped and yields no
 * time.
 */
using System;
using Alririo.Net.Soap;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// SystemDateTime of the Ping and CheckInteroperability requests and replies.
    /// </summary>
    public class ControlTimestamper : ITimestamper
    {
        public object Stamp(object request, DateTimeOffset timestamp)
        {
            switch (request)
            {
                case PingType ping:
                    // LocalDateTime shifts the time into the machine's time zone and drops the
                    // offset.
                    ping.SystemDateTime = timestamp.LocalDateTime;
                    break;

                case CheckInteroperabilityType checkInterop:
                    checkInterop.SystemDateTime = timestamp.LocalDateTime;
                    break;
            }

            return request;
        }

        public DateTimeOffset? Peek(object response)
        {
            switch (response)
            {
                case PingResponseType ping:
                    // The offset comes from the value's Kind: a local or unspecified time gets the
                    // local zone's offset, and a UTC time gets zero.
                    return new DateTimeOffset (ping.SystemDateTime);

                case CheckInteroperabilityResponseType checkInterop:
                    return new DateTimeOffset (checkInterop.SystemDateTime);

                default:
                    return null;
            }
        }
    }
}
