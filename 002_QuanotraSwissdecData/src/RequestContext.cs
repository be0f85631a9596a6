using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Context sent with outgoing requests; the version constructor builds an empty Request root
    /// element.
    /// </summary>
    public class RequestContext : MessageContext<RequestContext>
    {
        public RequestContext(ElmVersion version) : base(version, SdcTag.TagSdc10Request) { }
        public RequestContext(XElement element) : base(element) { }
        public RequestContext(XElement element, ElmVersion version) : base(element, version) { }

        public CompanyName CompanyName // := sdc10eand2:CompanyName?
        {
            get
            {
                var e = Element(SdcTag.TagSdc10CompanyName);
                return e == null ? null : new CompanyName(e, Version);
            }
            set
            {
                SetElement(SdcTag.TagSdc10CompanyName, value);
            }
        }

        public string LanguageCode // := sdc10eand2:LanguageCode?
        {
            get { return Element<string>(SdcTag.TagSdc10LanguageCode); }
            set { SetValue(SdcTag.TagSdc10LanguageCode, value); }
        }

        public string MonitoringId // := sdc10eand2:MonitoringID?
        {
            get { return Element<string>(SdcTag.TagSdc10MonitoringID); }
            set { SetValue(SdcTag.TagSdc10MonitoringID, value); }
        }

        public PartialDeclaration PartialDeclaration // := sdc10eand2:PartialDeclaration?
        {
            get
            {
                // From 4.0 onward the element is not part of the schema, so reading it throws
                // instead of returning null.
                if(Version >= ElmVersion.Decimal4_0) throw PropertyNotAvailableException(SdcTag.TagSdc10PartialDeclaration);
                var e = Element(SdcTag.TagSdc10PartialDeclaration);
                return e == null ? null : new PartialDeclaration(e, Version);
            }
            set
            {
                SetElement(SdcTag.TagSdc10PartialDeclaration, value);
            }
        }

        /// <summary>
        /// Picks the substitution variant by message version: 4.0 and later use V4, anything older
        /// uses V3.
        /// </summary>
        public ISubstitution CreateSubstitution()
        {
            if(Version >= ElmVersion.Decimal4_0) return new SubstitutionV4(this);
            else return new SubstitutionV3(this);
        }

        public override void AssertValid()
        {
            var version = Version;
        }

        /// <summary>
        /// The copy keeps this context's version, so version-dependent accessors behave the same on
        /// the clone.
        /// </summary>
        public RequestContext Clone()
        {
            return new RequestContext(CloneRoot(), Version);
        }

        /// <summary>
        /// Children are written in this sequence so that the produced XML keeps the order the
        /// schema requires; add new tags in their schema position.
        /// </summary>
        protected override IEnumerable<SdcTag> OrderedSdcTags
        {
            get
            {
                yield return SdcTag.TagSdc10Agent;
                yield return SdcTag.TagSdc10CompanyName;
                yield return SdcTag.TagSdc10TransmissionDate;
                yield return SdcTag.TagSdc10RequestId;
                yield return SdcTag.TagSdc10LanguageCode;
                yield return SdcTag.TagSdc10TestCase;
                yield return SdcTag.TagSdc10MonitoringID;
                yield return SdcTag.TagSdc10PartialDeclaration;
            }
        }

        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.TagSdc10Request; }
        }
    }
}
