using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Provides access to the PartialDeclaration element of ELM 3.
    /// This class will be obsolete with Version 4.
    /// </summary>
    public class PartialDeclaration : SwissdecData
    {
        /// <summary>
        /// Reads the PartialDeclaration element of older messages; only that tag is accepted as
        /// root.
        /// </summary>
        public PartialDeclaration(XElement element) : base(element) { }
        public PartialDeclaration(XElement element, ElmVersion version) : base(element, version) { }
        
        /// <summary>
        /// Adds no accessors of its own; it exists so the element can be set and typed as a unit.
        /// </summary>
        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.PartialDeclaration; }
        }
    }
}
