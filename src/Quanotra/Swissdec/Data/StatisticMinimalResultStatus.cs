/*
 * Shared base of the Statistic status wrappers. Instead of reading an Institution child, it
 * creates a new VStatisticConsumer from the version on each access.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class StatisticMinimalResultStatus : ResultStatus
	{
		public StatisticMinimalResultStatus(XElement element) : base(element)
		{
		}

		public StatisticMinimalResultStatus(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public override IReceiverConsumer Institution => new VStatisticConsumer(Version);

		/// <summary>
		/// NotSupported is not among these three tags.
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
