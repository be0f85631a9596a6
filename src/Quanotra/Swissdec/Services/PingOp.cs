namespace Quanotra.Swissdec.Services
{
    using System;
    using Alririo;
    using Alririo.Net;
    using Data;

    /// <summary> This class represents the Swissdec ping operation. </summary>
    public class PingOp : IPingOp
    {
        /// <summary>
        /// This starts an op with no response, error or completion time. The request timestamp is
        /// taken now.
        /// </summary>
        public PingOp(SwissdecVersion version, ITimeService timeService)
            : this(timeService, CreateRequest(version, timeService), null, null, null)
        {
        }

        public string CreateRequestData()
            => request.Document.ToSoapData(true);

        /// <summary> Sets the response data. </summary>
        /// <param name="responseData"> The response data. </param>
        /// <returns> A new <see cref="IPingOp"/> state that reflects the new response information. </returns>
        public IPingOp SetResponse(string responseData)
        {
            var time = timeService.Now;
            var response = PingResponse.ParseSoap(responseData);
            return new PingOp(timeService, request, response, error, time);
        }

        /// <summary> Sets the error state. </summary>
        /// <param name="error"> The error. </param>
        /// <returns> A new <see cref="IPingOp"/> state that reflects the new error state. </returns>
        public IPingOp SetError(Exception error)
        {
            var time = timeService.Now;
            return new PingOp(timeService, request, response, error, time);
        }

        public IConnectionState ToConnectionState()
        {
            // completionTime is set only by SetResponse or SetError, so this throws if called on a
            // freshly created op.
            if (error != null) return ConnectionState.Error(completionTime.Value, error);

            try
            {
                // Validate throws on a clock mismatch, and the catch turns that throw into a
                // TimeMismatch state through Error.
                TimeMismatchException.Validate(new DualTime(request.SystemDateTime, response.SystemDateTime));
                // Latency runs from the request's own timestamp to completion in local time, e.g.
                // 10:00:00.000 to 10:00:00.400 gives 400 ms.
                var latency = completionTime.Value.LocalDateTime - request.SystemDateTime;
                return ConnectionState.Online(request.SystemDateTime, response.SystemDateTime, latency);
            }
            catch (Exception ex)
            {
                return ConnectionState.Error(completionTime.Value, ex);
            }
        }

        /// <summary>
        /// Each op is immutable. SetResponse and SetError return a new op that carries the same
        /// request.
        /// </summary>
        private PingOp(ITimeService timeService, PingRequest request, PingResponse response, Exception error, DateTimeOffset? completionTime)
        {
            this.timeService = timeService;
            this.request = request;
            this.response = response;
            this.completionTime = completionTime;
            this.error = error;
        }

        private static PingRequest CreateRequest(SwissdecVersion version, ITimeService timeService) => PingRequest.Create(version, timeService.Now.LocalDateTime);

        private readonly ITimeService timeService;
        private readonly PingRequest request;
        private readonly PingResponse response;
        private readonly Exception error;
        private readonly DateTimeOffset? completionTime;
    }
}
