/*
 * Wraps BVG/LPP insurance info as an Institution-rooted consumer that reports the BvgLpp domain.
 * BvgLppIdentification nests this form for V4 and later.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class BvgLppConsumer : CommonInsuranceInfo, IBvgLppConsumer
	{
		public BvgLppConsumer(SdTag tag, CommonInsuranceInfo info)
			: base(tag, info)
		{
		}

		public BvgLppConsumer(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public override DomainId DomainId
		{
			get { return DomainId.BvgLpp; }
		}

		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Institution;
			}
		}
	}
}
