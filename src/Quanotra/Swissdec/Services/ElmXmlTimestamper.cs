using System;
using Alririo.Net.Soap;
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// Send and reply times of ELM messages: SystemDateTime of Ping and CheckInteroperability,
    /// TransmissionDate of the request and response context of the service messages.
    /// </summary>
    public class ElmXmlTimestamper : ITimestamper
    {
        public static readonly ElmXmlTimestamper Instance = new ElmXmlTimestamper ();

        public object Stamp(object request, DateTimeOffset timestamp)
        {
            switch (request)
            {
                case PingRequest ping:
                    ping.SystemDateTime = timestamp.LocalDateTime;
                    break;

                case CheckInteropRequest checkInterop:
                    checkInterop.SystemDateTime = timestamp.LocalDateTime;
                    break;

                case ServiceRequest service when service.RequestContext != null:
                    // The context is read as a copy, so it is assigned back.
                    var context = service.RequestContext;
                    context.TransmissionDate = timestamp;
                    service.RequestContext = context;
                    break;
            }

            return request;
        }

        public DateTimeOffset? Peek(object response)
        {
            switch (response)
            {
                case PingResponse ping:
                    return new DateTimeOffset (ping.SystemDateTime);

                case CheckInteropResponse checkInterop:
                    return new DateTimeOffset (checkInterop.SystemDateTime);

                case ServiceResponse service when service.ResponseContext != null:
                    return service.ResponseContext.TransmissionDate;

                default:
                    return null;
            }
        }
    }
}
