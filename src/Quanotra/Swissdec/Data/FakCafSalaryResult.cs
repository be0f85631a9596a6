/*
 * Wraps the FakCaf receiver element of a salary result and turns each status child into a typed
 * FakCaf wrapper. Every status getter looks its child up again on each access and builds a new
 * wrapper with the same version, or returns null when the child is absent. ReceiverSalaryResult
 * then reduces these to the one status present.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class FakCafSalaryResult : ReceiverSalaryResult, IInsuranceSalaryResult
	{
		public FakCafSalaryResult(XElement element) : base(element)
		{
		}

		public FakCafSalaryResult(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public override DomainId DomainId => DomainId.FakCaf;

		public override IResultNotSupported NotSupported =>
			Element(SdcTag.NotSupported) is XElement e ? new FakCafNotSupported(e, Version) :
			null;

		public override ICompletionReleaseIsMissing CompletionReleaseIsMissing =>
			Element(SdcTag.CompletionReleaseIsMissing) is XElement e ? new FakCafCompletionReleaseIsMissing(e, Version) :
			null;

		public override IResultProcessing Processing =>
			Element(SdcTag.Processing) is XElement e ? new FakCafProcessing(e, Version) :
			null;

		public override IResultSuccess Success =>
			Element(SdcTag.Success) is XElement e ? new FakCafSuccess(e, Version) :
			null;

		/// <summary>
		/// Only an element with the FakCaf tag is accepted as root.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.FakCaf; } }
	}
}
