/*
 * Wraps the Success status of the Statistic receiver and adds the quittance read from the
 * StatisticQuittanceWithoutCompletion child.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class StatisticSuccess : StatisticMinimalResultStatus, IResultSuccess
	{
		public StatisticSuccess(XElement element) : base(element)
		{
		}

		public StatisticSuccess(XElement element, ElmVersion version) : base(element, version)
		{
		}

		/// <summary>
		/// A new wrapper is built on each access; the value is null when the quittance child is
		/// missing.
		/// </summary>
		public StatisticQuittance QuittanceWithoutCompletion =>
			Element(SdcTag.StatisticQuittanceWithoutCompletion) is XElement e ? new StatisticQuittance(e, Version) :
			null;

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.Success; } }
	}
}
