/*
 * Maps the common schema's CheckInteroperability request type for XmlSerializer, which writes the
 * elements in the order their attributes give.
 */
using System;
using System.Xml.Serialization;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// c:CheckInteroperabilityType: UserAgent, UmlautString, FirstOperand, SecondOperand (amounts
    /// with two decimals), SystemDateTime, MonitoringID (optional).
    /// </summary>
    [XmlType ("CheckInteroperabilityType", Namespace = CommonXsd.Namespace)]
    public class CheckInteroperabilityType
    {
        [XmlElement (Order = 1)] public UserAgentType UserAgent { get; set; }
        [XmlElement (Order = 2)] public string UmlautString { get; set; }
        [XmlElement (Order = 3)] public decimal FirstOperand { get; set; }
        [XmlElement (Order = 4)] public decimal SecondOperand { get; set; }
        [XmlElement (Order = 5)] public DateTime SystemDateTime { get; set; }
        /// <summary>
        /// As a string this may be null, and XmlSerializer then leaves the element out of the XML.
        /// </summary>
        [XmlElement (Order = 6)] public string MonitoringID { get; set; }
    }
}
