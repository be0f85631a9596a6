/*
 * Shared gRPC timings: a 500 ms store-status throttle and a five-minute, DebugAware acknowledge
 * timeout.
 */
using System;

namespace Quanotra.Swissdec.Transmitter
{
    public static class GrpcSettings
    {
		public static readonly TimeSpan GrpcStoreStatusThrottlingTime =
			TimeSpan.FromMilliseconds(500);

		public static readonly TimeSpan GrpcAcknowledgeTimeout = Alririo.TimeSpanEx.DebugAware
		(
			TimeSpan.FromMinutes(5)
		);
    }
}
