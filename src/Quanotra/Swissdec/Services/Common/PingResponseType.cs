/*
 * The reply to a Ping, carrying the server's user agent and the time it answered, in schema order.
 */
using System;
using System.Xml.Serialization;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// c:PingResponseType: UserAgent, SystemDateTime.
    /// </summary>
    [XmlType ("PingResponseType", Namespace = CommonXsd.Namespace)]
    public class PingResponseType
    {
        [XmlElement (Order = 1)] public UserAgentType UserAgent { get; set; }
        /// <summary>
        /// ControlTimestamper.Peek reads this as the server time.
        /// </summary>
        [XmlElement (Order = 2)] public DateTime SystemDateTime { get; set; }
    }
}
