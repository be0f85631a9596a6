/*
 * Wraps a salary declaration fault, which can be either an sdc FaultInformation root or an sdst
 * SalaryDeclarationFault root, and reads its optional fault context and fault state. TryParse and
 * TryCreate return null instead of throwing when the text or element cannot be used.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    // fault := sdt:Fault?
    public class SalaryDeclarationFault : SwissdecData
    {
        // Use this method to create a fault from the raw HTTP response text
        public static SalaryDeclarationFault TryParse(string text)
        {
            // Catches only XmlException from parsing; a constructor failure is already turned into
            // null by TryCreate.
            try { return TryCreate(XElement.Parse(text)); } catch (System.Xml.XmlException) { return null; }
        }

        public static SalaryDeclarationFault TryCreate(XElement element)
        {
            // Catches every exception from the constructor, including a rejected root tag, and
            // returns null.
            try { return new SalaryDeclarationFault(element); } catch { return null; }
        }

        public SalaryDeclarationFault(XElement element) : base(element) { }
        public SalaryDeclarationFault(XElement element, ElmVersion version) : base(element, version) { }

        public FaultContext FaultContext // := sdc10eand2:FaultContext?
        {
            get
            {
                // Null when the element is absent; otherwise it is wrapped with this object's
                // Version.
                var e = Element(SdcTag.FaultContext);
                return e == null ? null : new FaultContext(e, Version);
            }
        }

        public FaultState FaultState // := sdc10eand2:FaultState
        {
            get
            {
                // Null when the element is absent, even though the grammar comment shows no
                // optional marker.
                var e = Element(SdcTag.FaultState);
                return e == null ? null : new FaultState(e, Version);
            }
        }


        /// <summary>
        /// Either this sdc root or the sdst root below is accepted.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.FaultInformation; }
        }

        protected override System.Collections.Generic.IEnumerable<SdstTag> AllowedSdstRootTags
        {
            get { yield return SdstTag.SalaryDeclarationFault; }
        }
    }
}
