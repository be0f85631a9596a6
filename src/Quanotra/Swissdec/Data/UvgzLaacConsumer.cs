/*
 * Wraps UVGZ/LAAC insurance info as an Institution-rooted consumer. It reports the UvgzLaac domain
 * and is built from existing info or parsed XML.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class UvgzLaacConsumer : CommonInsuranceInfo, IInsuranceConsumer
	{
		public UvgzLaacConsumer(SdTag tag, CommonInsuranceInfo info)
			: base(tag, info)
		{
		}

		public UvgzLaacConsumer(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public override DomainId DomainId
		{
			get { return DomainId.UvgzLaac; }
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
