/*
 * Holds three name-sorted arrays of person memos: identified, unknown and missing.
 * ContributionsPersonsMixins.ToOrderedMemos produces each one.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppStaffMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppStaffMemo()
        {
        }

        public BvgLppStaffMemo(ContributionsStaff staff)
        {
            var identified = staff.Identified;
            // An absent group stays null. A group that is present but empty becomes an empty
            // array.
            if (identified != null)
            {
                this.Identified = identified.ToOrderedMemos();
            }
            var unknown = staff.Unknown;
            if (unknown != null)
            {
                this.Unknown = unknown.ToOrderedMemos();
            }
            var missing = staff.Missing;
            if (missing != null)
            {
                this.Missing = missing.ToOrderedMemos();
            }
        }

        [JsonProperty]
        public BvgLppPersonMemo[] Identified { get; private set; }
        [JsonProperty]
        public BvgLppPersonMemo[] Unknown { get; private set; }
        [JsonProperty]
        public BvgLppPersonMemo[] Missing { get; private set; }
    }
}
