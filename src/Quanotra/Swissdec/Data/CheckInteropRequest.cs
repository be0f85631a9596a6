/*
 * Models a check-interoperability control request as an XML document whose root is
 * CheckInteroperability. The public constructor has the base create the document for the given
 * version, then writes each argument through the property setters. The internal constructor,
 * called from ControlRequest.TryCreate, wraps a document that has already been parsed. Every
 * getter reads its child element from the document on each access, and OrderedSdstTags yields the
 * five child tags from UmlautString to MonitoringId.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Alririo.Xml;

namespace Quanotra.Swissdec.Data
{
    public class CheckInteropRequest : ControlRequest, ICheckInteropRequest
    {
        /// <summary>
        /// The base constructor runs first, so the document exists before the setters below write
        /// into it.
        /// </summary>
        public CheckInteropRequest(ElmVersion version, string umlautString, decimal firstOperand, decimal secondOperand, System.DateTime systemDateTime, string monitoringId) : base(version, SdstTag.CheckInteroperability)
        {
            UmlautString = umlautString;
            FirstOperand = firstOperand;
            SecondOperand = secondOperand;
            SystemDateTime = systemDateTime;
            MonitoringId = monitoringId;
        }

        internal CheckInteropRequest(XDocument document) : base(document) { }

        /// <summary>
        /// Always null; this request reads no user agent element.
        /// </summary>
        public IUserAgent UserAgent { get { return null; } }

        public string UmlautString { get { return Element<string>(SdstTag.UmlautString); } private set { SetValue(SdstTag.UmlautString, value); } }

        public decimal FirstOperand { get { return Element<decimal>(SdstTag.FirstOperand); } private set { SetValue(SdstTag.FirstOperand, value); } }

        public decimal SecondOperand { get { return Element<decimal>(SdstTag.SecondOperand); } private set { SetValue(SdstTag.SecondOperand, value); } }

        /// <summary>
        /// Unlike the other values, this setter is public, so the timestamp can be replaced after
        /// construction.
        /// </summary>
        public System.DateTime SystemDateTime { get { return Element<System.DateTime>(SdstTag.SystemDateTime); } set { SetValue(SdstTag.SystemDateTime, value); } }

        public string MonitoringId { get { return Element<string>(SdstTag.MonitoringId); } private set { SetValue(SdstTag.MonitoringId, value); } }

        public System.Xml.Linq.XDocument ToXDocument() { return Document; }

        public XmlDocument ToXmlDocument() { return Alririo.Xml.XmlConversionMixins.ToXmlDocument(Document); }

        protected override IEnumerable<SdstTag> OrderedSdstTags
        {
            get
            {
                yield return SdstTag.UmlautString;
                yield return SdstTag.FirstOperand;
                yield return SdstTag.SecondOperand;
                yield return SdstTag.SystemDateTime;
                yield return SdstTag.MonitoringId;
            }
        }

        protected override IEnumerable<SdstTag> AllowedSdstRootTags
        {
            get { yield return SdstTag.CheckInteroperability; }
        }
    }
}
