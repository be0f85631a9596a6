/*
 * Wraps the Success status of a KtgAmc receiver and adds the quittance read from the
 * KtgAmcQuittanceWithoutCompletion child.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class KtgAmcSuccess : KtgAmcMinimalResultStatus, IResultSuccess
	{
		public KtgAmcSuccess(XElement element) : base(element)
		{
		}

		public KtgAmcSuccess(XElement element, ElmVersion version) : base(element, version)
		{
		}

		/// <summary>
		/// A new wrapper is built on each access; the value is null when the quittance child is
		/// missing.
		/// </summary>
		public KtgAmcTotalsConsumer QuittanceWithoutCompletion =>
			Element(SdcTag.KtgAmcQuittanceWithoutCompletion) is XElement e ? new KtgAmcTotalsConsumer(e, Version) :
			null;

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.Success; } }
	}
}
