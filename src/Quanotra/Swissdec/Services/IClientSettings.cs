using System;
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// The ClientSettings service provides values used to allow the
    /// communication with the Swissdec gateway, such as the monitoring
    /// identifier and unique request identifiers.
    /// 
    /// At this point, the following ClientSettings are implemented:
    /// - ClientKind.CresusSalaires
    /// - ClientKind.Unknown
    /// 
    /// </summary>
    public interface IClientSettings
        : IDisposable
    {
        /// <summary>
        /// The Kind of these settings
        /// </summary>
        ClientKind Kind { get; }


        /// <summary>
        /// Returns the monitoring identifier associated with these
        /// settings
        /// </summary>
        /// <param name="configuration">
        /// Parameter used to return another Id depending
        /// on the configuration
        /// </param>
        string GetMonitoringId(
            Configuration configuration
        );


        /// <summary>
        /// Returns a unique request id based on a string representation
        /// of the the ticks count.
        ///
        /// If two calls follow each other in a short span of time, the
        /// ticks count is incremented so that each call returns a
        /// different Id.
        /// </summary>
        string NextRequestId();
    }
}
