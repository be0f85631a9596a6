/*
 * Base for the BVG/LPP status classes that supplies the answering institution as a BVG/LPP
 * consumer wrapper, or null when there is no Institution child.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class BvgLppMinimalResultStatus : ResultStatus
	{
		public BvgLppMinimalResultStatus(XElement element)
			: base(element) { }

		public BvgLppMinimalResultStatus(XElement element, ElmVersion version)
			: base(element, version) { }


		public override IReceiverConsumer Institution
		{
			get
			{
				XElement e = Element(SdcTag.Institution);
				return e == null ? null : new BvgLppConsumer(e, Version);
			}
		}


		/// <summary>
		/// Accepts the three statuses BVG/LPP uses, without NotSupported; each subclass narrows the
		/// list to its own tag.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.CompletionReleaseIsMissing;
				yield return SdcTag.Processing;
				yield return SdcTag.Success;
			}
		}
	}
}
