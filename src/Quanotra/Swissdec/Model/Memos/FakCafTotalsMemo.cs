/*
 * Wraps an enumerable FakCafTotalsConsumer as an array with one FakCafTotalPerCantonMemo per
 * entry, in source order; an empty source gives an empty array, not null.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using System.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FakCafTotalsMemo
    {

        [JsonConstructor]
        public FakCafTotalsMemo()
        {

        }


        public FakCafTotalsMemo(FakCafTotalsConsumer totals)
        {
            this.TotalsPerCanton = totals.Select((total) => new FakCafTotalPerCantonMemo(total)).ToArray();
        }


        [JsonProperty]
        public FakCafTotalPerCantonMemo[] TotalsPerCanton { get; private set; }


    }


}
