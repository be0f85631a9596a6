/*
 * Maps the common schema's CheckInteroperabilityResponse type for XmlSerializer, which writes and
 * reads the elements in the order their attributes give.
 */
using System;
using System.Xml.Serialization;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// c:CheckInteroperabilityResponseType: UserAgent, UmlautStringIsCorrect,
    /// FirstOperandIsCorrect, UmlautString, AdditionResult, SubtractionResult, SystemDateTime.
    /// </summary>
    [XmlType ("CheckInteroperabilityResponseType", Namespace = CommonXsd.Namespace)]
    public class CheckInteroperabilityResponseType
    {
        /// <summary>
        /// Once one member has an Order, XmlSerializer requires one on every serialized member, so
        /// a new property needs one too.
        /// </summary>
        [XmlElement (Order = 1)] public UserAgentType UserAgent { get; set; }
        [XmlElement (Order = 2)] public bool UmlautStringIsCorrect { get; set; }
        [XmlElement (Order = 3)] public bool FirstOperandIsCorrect { get; set; }
        [XmlElement (Order = 4)] public string UmlautString { get; set; }
        [XmlElement (Order = 5)] public decimal AdditionResult { get; set; }
        [XmlElement (Order = 6)] public decimal SubtractionResult { get; set; }
        [XmlElement (Order = 7)] public DateTime SystemDateTime { get; set; }
    }
}
