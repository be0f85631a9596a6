/*
 * Base for the FAK/CAF status classes that wraps the answering institution in a FAK/CAF consumer,
 * or returns null when there is no Institution child.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class FakCafMinimalResultStatus : ResultStatus
	{
		public FakCafMinimalResultStatus(XElement element)
			: base(element) { }

		public FakCafMinimalResultStatus(XElement element, ElmVersion version)
			: base(element, version) { }


		public override IReceiverConsumer Institution
		{
			get
			{
				XElement e = Element(SdcTag.Institution);
				return e == null ? null : new FakCafConsumer(e, Version);
			}
		}


		/// <summary>
		/// Lists all four statuses, NotSupported included, unlike the BVG/LPP base; each subclass
		/// narrows the list to its own tag.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.NotSupported;
				yield return SdcTag.CompletionReleaseIsMissing;
				yield return SdcTag.Processing;
				yield return SdcTag.Success;
			}
		}
	}
}
