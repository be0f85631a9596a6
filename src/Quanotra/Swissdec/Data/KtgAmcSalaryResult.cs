/*
 * Wraps the KtgAmc receiver element of a salary result and maps each status child to its
 * KtgAmc-specific wrapper.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class KtgAmcSalaryResult : ReceiverSalaryResult, IInsuranceSalaryResult
	{
		public KtgAmcSalaryResult(XElement element) : base(element)
		{
		}

		public KtgAmcSalaryResult(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public override DomainId DomainId => DomainId.KtgAmc;

		/// <summary>
		/// Each status getter re-reads its child on every access and returns a fresh wrapper
		/// sharing this version, or null when the child is missing. ReceiverSalaryResult.Status
		/// then requires exactly one of them to be non-null.
		/// </summary>
		public override IResultNotSupported NotSupported =>
			Element(SdcTag.NotSupported) is XElement e ? new KtgAmcNotSupported(e, Version) :
			null;

		public override ICompletionReleaseIsMissing CompletionReleaseIsMissing =>
			Element(SdcTag.CompletionReleaseIsMissing) is XElement e ? new KtgAmcCompletionReleaseIsMissing(e, Version) :
			null;

		public override IResultProcessing Processing =>
			Element(SdcTag.Processing) is XElement e ? new KtgAmcProcessing(e, Version) :
			null;

		public override IResultSuccess Success =>
			Element(SdcTag.Success) is XElement e ? new KtgAmcSuccess(e, Version) :
			null;

		/// <summary>
		/// The KtgAmc tag is the only accepted root.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.KtgAmc; } }
	}
}
