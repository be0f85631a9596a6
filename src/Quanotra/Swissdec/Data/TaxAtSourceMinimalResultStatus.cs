/*
 * Shared base of the TaxAtSource status wrappers. It reads the Institution child as a
 * TaxAtSourceConsumer and lists the four status tags such a status root may carry.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class TaxAtSourceMinimalResultStatus : ResultStatus
	{
		public TaxAtSourceMinimalResultStatus(XElement element) : base(element)
		{
		}

		public TaxAtSourceMinimalResultStatus(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public override IReceiverConsumer Institution =>
			Element(SdcTag.Institution) is XElement e ? new TaxAtSourceConsumer(e, Version) :
			null;

		/// <summary>
		/// Each shown subclass narrows this list to its own tag.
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
