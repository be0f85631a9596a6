/*
 * Typed TaxAtSource wrapper for a NotSupported status element. It adds no fields, accepts only a
 * NotSupported root and inherits Institution from its base.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourceNotSupported : TaxAtSourceMinimalResultStatus, IResultNotSupported
	{
		public TaxAtSourceNotSupported(XElement element) : base(element)
		{
		}

		public TaxAtSourceNotSupported(XElement element, ElmVersion version) : base(element, version)
		{
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.NotSupported; } }
	}
}
