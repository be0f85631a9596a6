/*
 * Wraps the identified, unknown and missing totals of a SummaryPersons in three
 * BvgLppSummaryPersonsTotalMemo instances. Unlike BvgLppStaffMemo, which skips absent groups, this
 * constructor converts all three without checks, so each one must be present.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppSummaryPersonsMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppSummaryPersonsMemo()
        {
        }

        public BvgLppSummaryPersonsMemo(SummaryPersons persons)
        {
            this.Identified = new BvgLppSummaryPersonsTotalMemo(persons.Identified);
            this.Unknown = new BvgLppSummaryPersonsTotalMemo(persons.Unknown);
            this.Missing = new BvgLppSummaryPersonsTotalMemo(persons.Missing);
        }

        [JsonProperty]
        public BvgLppSummaryPersonsTotalMemo Identified { get; private set; }
        [JsonProperty]
        public BvgLppSummaryPersonsTotalMemo Unknown { get; private set; }
        [JsonProperty]
        public BvgLppSummaryPersonsTotalMemo Missing { get; private set; }
    }
}
