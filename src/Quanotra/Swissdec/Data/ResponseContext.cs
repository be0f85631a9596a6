/*
 * Wraps a ResponseContext element and adds the institution name, declaration and response ids,
 * credentials and completion access info to the shared context members. The two ids can be set
 * only from within the assembly.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class ResponseContext : MessageContext<ResponseContext>, ICompletionLoginInfo
    {
        public ResponseContext(XElement element) : base(element) { }
        public ResponseContext(XElement element, ElmVersion version) : base(element, version) { }

        // string := sdc10eand2:InstitutionName?
        public string InstitutionName => Element<string>(SdcTag.InstitutionName);
        

        /// <summary>
        /// The internal setter lets code in this assembly fill in the id.
        /// </summary>
        public string DeclarationId
        {
            get { return Element<string>(SdcTag.DeclarationId); }
            internal set { SetValue(SdcTag.DeclarationId, value); }
        }

        public string ResponseId
        {
            get { return Element<string>(SdcTag.ResponseId); }
            internal set { SetValue(SdcTag.ResponseId, value); }
        }

        /// <summary>
        /// Reads the Information element, not one named after the property, and applies no version
        /// check, unlike FaultContext.Information.
        /// </summary>
        public AccessInfo Completion // := sdc10eand2:AccessInfo?
        {
            get
            {
                var e = Element(SdcTag.Information);
                return e == null ? null : new AccessInfo(e, Version);
            }
        }

        public Credentials Credentials // := sdc10eand2:Credentials?
        {
            get
            {
                // Null when the element is absent; otherwise it is wrapped with this context's
                // Version.
                var e = Element(SdcTag.Credentials);
                return e == null ? null : new Credentials(e, Version);
            }
        }

        /// <summary>
        /// For ElmVersion.V4 and later versions, SubstitutionV4 is used; for earlier versions,
        /// SubstitutionV3.
        /// </summary>
        public ISubstitution CreateSubstitution()
        {
            if (Version >= ElmVersion.V4) return new SubstitutionV4(this);
            else return new SubstitutionV3(this);
        }

        /// <summary>
        /// Yields nine tags, from UserAgent to TestCase; in this order Credentials and Information
        /// come after RequestId, and TestCase comes last.
        /// </summary>
        protected override IEnumerable<SdcTag> OrderedSdcTags
        {
            get
            {
                yield return SdcTag.UserAgent;
                yield return SdcTag.InstitutionName;
                yield return SdcTag.TransmissionDate;
                yield return SdcTag.DeclarationId;
                yield return SdcTag.ResponseId;
                yield return SdcTag.RequestId;
                yield return SdcTag.Credentials;
                yield return SdcTag.Information;
                yield return SdcTag.TestCase;
            }
        }

        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.ResponseContext; }
        }
    }
}
