/*
 * Copies any IUserAgent into the serializable common user agent element, so its five fields are
 * written in schema order.
 */
using System.Xml.Serialization;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// c:UserAgentType: Producer, Name, Version, StandardVersion, Certificate.
    /// </summary>
    [XmlType ("UserAgentType", Namespace = CommonXsd.Namespace)]
    public class UserAgentType : IUserAgent
    {
        public static UserAgentType Convert(IUserAgent userAgent)
        {
            // A null agent yields null, which XmlSerializer leaves out of the request instead of
            // writing an empty element.
            if (userAgent == null)
            {
                return null;
            }

            return new UserAgentType
            {
                Producer = userAgent.Producer,
                Name = userAgent.Name,
                Version = userAgent.Version,
                StandardVersion = userAgent.StandardVersion,
                Certificate = userAgent.Certificate,
            };
        }

        [XmlElement (Order = 1)] public string Producer { get; set; }
        [XmlElement (Order = 2)] public string Name { get; set; }
        [XmlElement (Order = 3)] public string Version { get; set; }
        /// <summary>
        /// Serialized as a decimal number; the other four fields are plain strings.
        /// </summary>
        [XmlElement (Order = 4)] public decimal StandardVersion { get; set; }
        [XmlElement (Order = 5)] public string Certificate { get; set; }
    }
}
