/*
 * Wraps tax office info as an Institution-rooted consumer. It is built either from a version, tag
 * and optional canton, or from parsed XML.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxConsumer : TaxInfo, IOfficeConsumer
	{
		public TaxConsumer(ElmVersion version, SdTag tag, Canton? cantonId)
			: base(version, tag, cantonId)
		{ }

		public TaxConsumer(XElement element, ElmVersion version)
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
