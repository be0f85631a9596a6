/*
 * Wraps an Error element, exposing its end-user and detail text and an optional nested fault, with
 * Error as the accepted root.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Represents an eCH REST fault message.
    /// </summary>
    public class Error : SwissdecData, IError
    {
        public Error(XElement element) : base(element) { }
        public Error(XElement element, ElmVersion version) : base(element, version) { }

        // string := sdc10eand2:EndUserInformation
        public string EndUserInformation => Element<string>(SdcTag.EndUserInformation);

        // string := sdc10eand2:DetailInformation
        public string DetailInformation => Element<string>(SdcTag.DetailInformation);

        // fault := sdt:Fault?
        public SalaryDeclarationFault FaultInformation
        {
            get
            {
                // When the element is present, the nested fault is wrapped with this object's
                // Version; when it is absent, the property returns null.
                var e = Element(SdcTag.FaultInformation);
                return e == null ? null : new SalaryDeclarationFault(e, Version);
            }
        }

        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.Error; }
        }
    }
}
