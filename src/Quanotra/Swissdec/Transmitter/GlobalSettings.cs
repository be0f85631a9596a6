using Alririo;
using Quanotra;
using System;

namespace Quanotra.Swissdec.Transmitter
{
	public static class GlobalSettings
	{
		/// <summary>
		/// The throttling time used to aggregate status changes for 'Ping' type of changes.
		/// </summary>
		public readonly static TimeSpan WipcPingStatusThrottlingTime = TimeSpan.FromMilliseconds (500);
        
		/// <summary>
		/// The throttling time used to aggregate status changes for 'Store' type of changes.
		/// </summary>
		public readonly static TimeSpan WipcStoreStatusThrottlingTime = TimeSpan.FromMilliseconds (500);

		/// <summary>
		/// The timeout for application acknowledgement.
		/// </summary>
		public readonly static TimeSpan WipcAcknowledgeTimeout = TimeSpan.FromMinutes (5).DebugAware();

		/// <summary>
		/// The ping interval for client status notifications.
		/// </summary>
		public readonly static TimeSpan WipcPingClientInterval = TimeSpan.FromSeconds (3);

		/// <summary>
		/// The maximum delta between strict changes to StoreStatus regions. This mechanism
		/// is used to trigger a client OfflineStore knowledge update.
		/// </summary>
		public readonly static TimeSpan WipcMaxDelayBetweenStrictStoreChanges = TimeSpan.FromSeconds (60);
	}
}
