/*
 * Wraps a deserialized CheckInteroperability request so that callers read it through
 * ICheckInteropRequest. Each property reads Data on every access. Serialization goes through the
 * converter given at construction, and ToXmlDocument loads that converter's XDocument into a new
 * XmlDocument.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Alririo.Xml;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// A CheckInteroperability element seen as <see cref="ICheckInteropRequest"/>.
    /// </summary>
    public class ControlCheckInteropRequest : ICheckInteropRequest
    {
        public ControlCheckInteropRequest(CheckInteroperabilityType data, IXmlTypeConverter converter)
        {
            Data = data ?? throw new ArgumentNullException (nameof (data));
            // Only ToXDocument and ToXmlDocument use the converter.
            this.converter = converter;
        }

        public CheckInteroperabilityType Data { get; }

        public IUserAgent UserAgent => Data.UserAgent;
        public string UmlautString => Data.UmlautString;
        public decimal FirstOperand => Data.FirstOperand;
        public decimal SecondOperand => Data.SecondOperand;
        public DateTime SystemDateTime => Data.SystemDateTime;
        public string MonitoringId => Data.MonitoringID;

        public XDocument ToXDocument()
        {
            return converter.ToXDocument (Data);
        }

        public XmlDocument ToXmlDocument()
        {
            var document = new XmlDocument ();
            // The reader only serves the load. The XmlDocument builds its own nodes, so it does
            // not depend on the XDocument afterwards.
            using (var reader = ToXDocument ().CreateReader ())
            {
                document.Load (reader);
            }
            return document;
        }

        private readonly IXmlTypeConverter converter;
    }
}
