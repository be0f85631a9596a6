/*
 * In-memory Statistic office info with an empty instance name. Its ToString returns just the type
 * name rather than the ReceiverId.
 */
namespace Quanotra.Swissdec.Data
{
	public class VStatisticInfo : VOfficeInfo, IStatisticInfo
	{
		public VStatisticInfo(ElmVersion version)
			: base(version)
		{
		}


		public override DomainId DomainId
		{
			get
			{
				return Quanotra.Swissdec.DomainId.Statistic;
			}
		}


		public override string ToString()
		{
			return GetType().Name;
		}


		protected override string InstanceName
		{
			get
			{
				return string.Empty;
			}
		}
	}
}
