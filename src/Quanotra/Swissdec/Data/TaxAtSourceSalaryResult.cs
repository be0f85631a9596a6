/*
 * Wraps the TaxAtSource receiver element of a salary result. It is an institution rather than an
 * insurance, and it maps its four status children to TaxAtSource wrappers, each rebuilt on access
 * or null when absent.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourceSalaryResult : ReceiverSalaryResult, IInstitutionSalaryResult
	{
		public TaxAtSourceSalaryResult(XElement element) : base(element)
		{
		}

		public TaxAtSourceSalaryResult(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public override IResultNotSupported NotSupported =>
			Element(SdcTag.NotSupported) is XElement e ? new TaxAtSourceNotSupported(e, Version) :
			null;

		public override ICompletionReleaseIsMissing CompletionReleaseIsMissing =>
			Element(SdcTag.CompletionReleaseIsMissing) is XElement e ? new TaxAtSourceCompletionReleaseIsMissing(e, Version) :
			null;

		public override IResultProcessing Processing =>
			Element(SdcTag.Processing) is XElement e ? new TaxAtSourceProcessing(e, Version) :
			null;

		public override IResultSuccess Success =>
			Element(SdcTag.Success) is XElement e ? new TaxAtSourceSuccess(e, Version) :
			null;

		public override DomainId DomainId => DomainId.TaxAtSource;

		/// <summary>
		/// Only a TaxAtSource root is accepted. SalaryResult reads this receiver only for versions
		/// after V3.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.TaxAtSource; } }
	}
}
