/*
 * Builds the KtgAmc success memo from a receiver's quittance without completion, copying its
 * per-category totals and its master total.
 */
using System.Linq;
using Quanotra.Swissdec.Data;
using Alririo.Linq;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject(MemberSerialization.OptIn)]
    public class KtgAmcSuccessMemo : ReceiverGetResultSuccessMemo
    {


        /// <summary>
        /// Returns null unless the quittance is a KtgAmcTotalsConsumer, and that includes a null
        /// quittance; because the other constructor is private, code builds these only through this
        /// method or by deserialization.
        /// </summary>
        public static KtgAmcSuccessMemo Create(KtgAmcSuccess success)
        {
            if(success.QuittanceWithoutCompletion is KtgAmcTotalsConsumer quittance)
            {
                return new KtgAmcSuccessMemo(quittance);
            }
            else
            {
                return null;
            }
        }


        [JsonConstructor]
        public KtgAmcSuccessMemo()
        {

        }


        private KtgAmcSuccessMemo(KtgAmcTotalsConsumer quittanceWithoutCompletion)
        {
            this.QuittanceWithoutCompletion = new KtgAmcTotalsMemo(quittanceWithoutCompletion);
        }


        [JsonProperty]
        public KtgAmcTotalsMemo QuittanceWithoutCompletion { get; private set; }


    }


    [JsonObject(MemberSerialization.OptIn)]
    public class KtgAmcTotalsMemo
    {


        [JsonConstructor]
        public KtgAmcTotalsMemo()
        {

        }


        public KtgAmcTotalsMemo(KtgAmcTotalsConsumer totals)
        {
            // Gives one CategoryTotalMemo per category total, in source order; MasterTotal is
            // copied as given and is not recomputed from the category totals.
            this.CategoryTotals = totals.KtgAmcCategoryTotals.Select((total) => new CategoryTotalMemo(total)).ToArray();
            this.MasterTotal = totals.KtgAmcMasterTotal;
        }


        [JsonProperty]
        public CategoryTotalMemo[] CategoryTotals { get; private set; }


        [JsonProperty]
        public decimal MasterTotal { get; private set; }


    }


}
