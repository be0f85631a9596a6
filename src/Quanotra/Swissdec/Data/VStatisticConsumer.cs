/*
 * Exposes VStatistic info as an office consumer, constructed from an ELM version alone.
 */
namespace Quanotra.Swissdec.Data
{
	public class VStatisticConsumer : VStatisticInfo, IOfficeConsumer
	{
		public VStatisticConsumer(ElmVersion version)
			: base(version)
		{ }
	}
}
