/*
 * Wraps the Success status of a FakCaf receiver and adds the quittance read from the
 * FakCafQuittanceWithoutCompletion child.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class FakCafSuccess : FakCafMinimalResultStatus, IResultSuccess
	{
		public FakCafSuccess(XElement element) : base(element)
		{
		}

		public FakCafSuccess(XElement element, ElmVersion version) : base(element, version)
		{
		}

		/// <summary>
		/// A new wrapper is built on each access; the value is null when the quittance child is
		/// missing.
		/// </summary>
		public FakCafTotalsConsumer QuittanceWithoutCompletion =>
			Element(SdcTag.FakCafQuittanceWithoutCompletion) is XElement e ? new FakCafTotalsConsumer(e, Version) :
			null;

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.Success; } }
	}
}
