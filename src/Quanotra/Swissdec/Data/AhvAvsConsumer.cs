/*
 * Wraps AHV/AVS institution data as a consumer element. It is built from existing info or from
 * parsed XML, and Institution is its only allowed root tag.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class AhvAvsConsumer : AhvAvsInfo, IInsuranceConsumer
	{
		public AhvAvsConsumer(SdTag tag, AhvAvsInfo info)
			: base(tag, info)
		{
		}

		public AhvAvsConsumer(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Institution;
			}
		}
	}
}
