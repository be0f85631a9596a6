/*
 * Typed Statistic wrapper for a CompletionReleaseIsMissing status element. It adds no data,
 * accepts only that root tag, and takes its synthesized Institution from the Statistic base.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class StatisticCompletionReleaseIsMissing : StatisticMinimalResultStatus, ICompletionReleaseIsMissing
	{
		public StatisticCompletionReleaseIsMissing(XElement element) : base(element)
		{
		}

		public StatisticCompletionReleaseIsMissing(XElement element, ElmVersion version) : base(element, version)
		{
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.CompletionReleaseIsMissing; } }
	}
}
