/*
 * Copies one canton's FakCaf totals from the data model into a JSON memo and shortens the source's
 * TotalFakCaf property names; the canton is kept as a string, and the supplement total may be
 * null.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
	[JsonObject(MemberSerialization.OptIn)]
	public class FakCafTotalPerCantonMemo
	{


		[JsonConstructor]
		public FakCafTotalPerCantonMemo()
		{
			
		}


		public FakCafTotalPerCantonMemo(TotalFakCafPerCanton total)
		{
			this.TotalContributorySalary = total.TotalFakCafContributorySalary;
			this.TotalFamilyIncomeSupplement = total.TotalFakCafFamilyIncomeSupplement;
			this.Canton = total.Canton;
		}


		[JsonProperty]
		public decimal TotalContributorySalary { get; private set; }


		[JsonProperty]
		public decimal? TotalFamilyIncomeSupplement { get; private set; }


		[JsonProperty]
		public string Canton { get; private set; }


	}


}
