/*
 * Identifies the Statistic office by credentials alone, so no Institution element is written.
 * Institution returns a new VStatisticConsumer for the current version on each call. InstanceId is
 * the fixed ReceiverId.Statistic, and Statistic is the only allowed root tag.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class StatisticIdentification : ReceiverIdentification, IOfficeIdentification
	{

		public StatisticIdentification(Credentials credentials)
			: base(credentials.Version, SdcTag.StatisticIdentification, credentials)
		{
		}

		public StatisticIdentification(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override Quanotra.Swissdec.DomainId DomainId
		{
			get
			{
				return Quanotra.Swissdec.DomainId.Statistic;
			}
		}

		public override ReceiverId InstanceId
		{
			get
			{
				return ReceiverId.Statistic;
			}
		}

		public override IReceiverConsumer Institution
		{
			get
			{
				return new VStatisticConsumer(Version);
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.Statistic;
			}
		}
	}
}
