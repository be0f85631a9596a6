/*
 * Reduces a Statistic success to a memo holding the number of person tags in its quittance without
 * completion.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject(MemberSerialization.OptIn)]
    public class StatisticQuittanceMemo
    {


        [JsonConstructor]
        public StatisticQuittanceMemo()
        {

        }


        public StatisticQuittanceMemo(StatisticQuittance quittance)
        {
            this.NumberOfPersonTags = quittance.NumberOfPersonTags;
        }


        /// <summary>
        /// Copied unchanged from the quittance.
        /// </summary>
        [JsonProperty]
        public int NumberOfPersonTags { get; private set; }


    }


    [JsonObject(MemberSerialization.OptIn)]
    public class StatisticSuccessMemo : ReceiverGetResultSuccessMemo
    {


        /// <summary>
        /// Returns null when the quittance is null or is not a StatisticQuittance; otherwise the
        /// private constructor wraps it, so apart from deserialization this is the only way to
        /// build one.
        /// </summary>
        public static StatisticSuccessMemo Create(StatisticSuccess success)
        {
            if (success.QuittanceWithoutCompletion is StatisticQuittance quittance)
            {
                return new StatisticSuccessMemo(quittance);
            }
            else
            {
                return null;
            }
        }


        [JsonConstructor]
        public StatisticSuccessMemo()
        {

        }


        private StatisticSuccessMemo(StatisticQuittance quittanceWithoutCompletion)
        {
            this.QuittanceWithoutCompletion = new StatisticQuittanceMemo(quittanceWithoutCompletion);
        }


        [JsonProperty]
        public StatisticQuittanceMemo QuittanceWithoutCompletion { get; private set; }


    }

}
