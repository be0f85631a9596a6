/*
 * Shared base of the KtgAmc status wrappers. It reads the Institution child as a KtgAmcConsumer
 * and lists the four status tags a KtgAmc status root may carry.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class KtgAmcMinimalResultStatus : ResultStatus
	{
		public KtgAmcMinimalResultStatus(XElement element) : base(element)
		{
		}

		public KtgAmcMinimalResultStatus(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public override IReceiverConsumer Institution =>
			Element(SdcTag.Institution) is XElement e ? new KtgAmcConsumer(e, Version) :
			null;

		/// <summary>
		/// Each shown subclass overrides this with just its own tag.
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
