/*
 * Wraps the Statistic receiver element, an office-type result, and maps its status children to
 * Statistic wrappers. Each getter rebuilds its wrapper on access or returns null when the child is
 * absent.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class StatisticSalaryResult : ReceiverSalaryResult, IOfficeSalaryResult
	{
		public StatisticSalaryResult(XElement element) : base(element)
		{
		}

		public StatisticSalaryResult(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public override DomainId DomainId => DomainId.Statistic;

		/// <summary>
		/// Statistic has no NotSupported status, so this is always null and never counts toward
		/// Status.
		/// </summary>
		public override IResultNotSupported NotSupported => null;

		public override ICompletionReleaseIsMissing CompletionReleaseIsMissing =>
			Element(SdcTag.CompletionReleaseIsMissing) is XElement e ? new StatisticCompletionReleaseIsMissing(e, Version) :
			null;

		public override IResultProcessing Processing =>
			Element(SdcTag.Processing) is XElement e ? new StatisticProcessing(e, Version) :
			null;

		public override IResultSuccess Success =>
			Element(SdcTag.Success) is XElement e ? new StatisticSuccess(e, Version) :
			null;

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.Statistic; } }
	}
}
