/*
 * Common base for the per-domain success memos, with a factory that maps a domain id to the
 * matching memo type.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ReceiverGetResultSuccessMemo : ReceiverGetResultDataMemo
	{


		/// <summary>
		/// The success is cast with "as" to the domain's result type before it is handed on.
		/// AhvAvs, UvgLaa, UvgzLaac, KtgAmc, FakCaf and Statistic go through Create methods that
		/// can return null, BvgLpp and TaxAtSource are constructed directly, and a domain not
		/// listed gives null.
		/// </summary>
		public static new ReceiverGetResultSuccessMemo Create(DomainId domainId, IResultSuccess success)
		{
			if (domainId == DomainId.AhvAvs)
			{
				return AhvAvsSuccessMemo.Create(success as AhvAvsSuccess);
			}
			else if(domainId == DomainId.BvgLpp)
			{
				return new BvgLppSuccessMemo(success as BvgLppSuccess);
			}
			else if(domainId == DomainId.TaxAtSource)
			{
				return new TaxAtSourceSuccessMemo(success as TaxAtSourceSuccess);
			}
			else if(domainId == DomainId.UvgLaa)
			{
				return UvgLaaSuccessMemo.Create(success as UvgLaaSuccess);
			}
			else if(domainId == DomainId.UvgzLaac)
			{
				return UvgzLaacSuccessMemo.Create(success as UvgzLaacSuccess);
			}
			else if(domainId == DomainId.KtgAmc)
			{
				return KtgAmcSuccessMemo.Create(success as KtgAmcSuccess);
			}
			else if(domainId == DomainId.FakCaf)
			{
				return FakCafSuccessMemo.Create(success as FakCafSuccess);
			}
            else if (domainId == DomainId.Statistic)
            {
                return StatisticSuccessMemo.Create(success as StatisticSuccess);
            }
            else
            {
				return null;
			}
		}


		public ReceiverGetResultSuccessMemo()
		{

		}


	}

}
