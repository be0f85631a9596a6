/*
 * Typed KtgAmc wrapper for a NotSupported status element. It adds no fields, accepts only a
 * NotSupported root and inherits Institution from the KtgAmc base.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class KtgAmcNotSupported : KtgAmcMinimalResultStatus, IResultNotSupported
	{
		public KtgAmcNotSupported(XElement element) : base(element)
		{
		}

		public KtgAmcNotSupported(XElement element, ElmVersion version) : base(element, version)
		{
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.NotSupported; } }
	}
}
