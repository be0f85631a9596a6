/*
 * Reads and writes a RequestContext element, adding the company name, language code, monitoring id
 * and the ELM 3 partial declaration to the shared context members. CreateSubstitution picks the V3
 * or V4 substitution from Version, and Clone wraps the element returned by CloneRoot with the same
 * version.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class RequestContext : MessageContext<RequestContext>
    {
        /// <summary>
        /// Starts a new context element for the given version, whose children are then filled in
        /// through the setters.
        /// </summary>
        public RequestContext(ElmVersion version) : base(version, SdcTag.RequestContext) { }
        public RequestContext(XElement element) : base(element) { }
        public RequestContext(XElement element, ElmVersion version) : base(element, version) { }

        public CompanyName CompanyName // := sdc10eand2:CompanyName?
        {
            get
            {
                var e = Element(SdcTag.CompanyName);
                // Null when the element is absent; otherwise it is wrapped with this context's
                // Version.
                return e == null ? null : new CompanyName(e, Version);
            }
            set
            {
                SetElement(SdcTag.CompanyName, value);
            }
        }

        public string LanguageCode // := sdc10eand2:LanguageCode?
        {
            get { return Element<string>(SdcTag.LanguageCode); }
            set { SetValue(SdcTag.LanguageCode, value); }
        }

        public string MonitoringId // := sdc10eand2:MonitoringID?
        {
            get { return Element<string>(SdcTag.MonitoringId); }
            set { SetValue(SdcTag.MonitoringId, value); }
        }

        public PartialDeclaration PartialDeclaration // := sdc10eand2:PartialDeclaration?
        {
            get
            {
                // From ElmVersion.V4 onward, the getter throws. The setter below performs no
                // version check.
                if(Version >= ElmVersion.V4) throw PropertyNotAvailableException(SdcTag.PartialDeclaration);
                var e = Element(SdcTag.PartialDeclaration);
                return e == null ? null : new PartialDeclaration(e, Version);
            }
            set
            {
                SetElement(SdcTag.PartialDeclaration, value);
            }
        }

        /// <summary>
        /// For ElmVersion.V4 and later versions, SubstitutionV4 is used; for earlier versions,
        /// SubstitutionV3.
        /// </summary>
        public ISubstitution CreateSubstitution()
        {
            if(Version >= ElmVersion.V4) return new SubstitutionV4(this);
            else return new SubstitutionV3(this);
        }

        public override void AssertValid()
        {
            var version = Version;
        }

        public RequestContext Clone()
        {
            // The new context is built from the element returned by CloneRoot and keeps the same
            // Version.
            return new RequestContext(CloneRoot(), Version);
        }

        /// <summary>
        /// Yields eight tags, from UserAgent to PartialDeclaration.
        /// </summary>
        protected override IEnumerable<SdcTag> OrderedSdcTags
        {
            get
            {
                yield return SdcTag.UserAgent;
                yield return SdcTag.CompanyName;
                yield return SdcTag.TransmissionDate;
                yield return SdcTag.RequestId;
                yield return SdcTag.LanguageCode;
                yield return SdcTag.TestCase;
                yield return SdcTag.MonitoringId;
                yield return SdcTag.PartialDeclaration;
            }
        }

        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.RequestContext; }
        }
    }
}
