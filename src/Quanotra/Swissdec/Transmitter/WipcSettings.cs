using Alririo;
using System;

namespace Quanotra.Swissdec.Transmitter
{
	/// <summary>
	/// Timing values for talking to client processes.
	/// </summary>
	public static class WipcSettings
	{
		/// <summary>
		/// Time to wait after receiving a ping status before accessing a client.  This throttling prevents
		/// that the client is being accessed too frequently.
		/// </summary>
		public static readonly TimeSpan WipcPingStatusThrottlingTime = TimeSpan.FromMilliseconds (500);

		/// <summary>
		/// Time to wait after receiving a store status before accessing a client.  This throttling prevents
		/// that the client is being accessed too frequently.
		/// </summary>
		public static readonly TimeSpan WipcStoreStatusThrottlingTime = TimeSpan.FromMilliseconds (500);

		/// <summary>
		/// Maximum time to wait after handing over a request to the client until it acknowledges that 
		/// the request has been received.  Occupying a client for a longer period of time is not
		/// considered acceptable.
		/// 
		/// While debugging, the timeout is disabled.
		/// </summary>
		public static readonly TimeSpan WipcAcknowledgeTimeout = TimeSpan.FromMinutes (5).DebugAware ();

		/// <summary>
		/// Interval between pings which the server sends to the client.
		/// </summary>
		public static readonly TimeSpan WipcPingClientInterval = TimeSpan.FromSeconds (3);
	}
}
