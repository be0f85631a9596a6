/*
 * The Ping request body; the Order values fix the schema sequence UserAgent, SystemDateTime,
 * MonitoringID.
 */
using System;
using System.Xml.Serialization;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// c:PingType: UserAgent, SystemDateTime, MonitoringID (optional).
    /// </summary>
    [XmlType ("PingType", Namespace = CommonXsd.Namespace)]
    public class PingType
    {
        [XmlElement (Order = 1)] public UserAgentType UserAgent { get; set; }
        /// <summary>
        /// Created as DateTime.MinValue and overwritten with the send time by
        /// ControlTimestamper.Stamp.
        /// </summary>
        [XmlElement (Order = 2)] public DateTime SystemDateTime { get; set; }
        [XmlElement (Order = 3)] public string MonitoringID { get; set; }
    }
}
