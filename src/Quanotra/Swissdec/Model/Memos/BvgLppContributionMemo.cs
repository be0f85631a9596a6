/*
 * Converts one BvgLppContribution into a memo for JSON. The optional code becomes a
 * BvgLppContributionCodeMemo, the kind is copied directly, and the fields of the optional Valid
 * part become flat nullable properties. BvgLppPersonMemo builds one of these for each contribution
 * of a person.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppContributionMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppContributionMemo()
        {
        }

        public BvgLppContributionMemo(BvgLppContribution contribution)
        {
            var code = contribution.BvgLppCode;
            // Without a code, Code stays null.
            if (code != null)
            {
                this.Code = new BvgLppContributionCodeMemo(code);
            }
            this.Kind = contribution.Kind;
            var valid = contribution.Valid;
            // Without a Valid part, ValidAsOf and the three contribution amounts all stay null.
            if (valid != null)
            {
                this.ValidAsOf = valid.ValidAsOf;
                this.EmployeeContribution = valid.EmployeeContribution;
                this.EmployerContribution = valid.EmployerContribution;
                this.ThirdPartyContribution = valid.ThirdPartyContribution;
            }
        }

        [JsonProperty]
        public BvgLppContributionCodeMemo Code { get; private set; }
        /// <summary>
        /// A nullable enum, written as its member name.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public BvgLppContributionKind? Kind { get; private set; }
        [JsonProperty]
        [JsonConverter(typeof(DateConverter))]
        public DateTime? ValidAsOf { get; private set; }
        [JsonProperty]
        public decimal? EmployeeContribution { get; private set; }
        [JsonProperty]
        public decimal? EmployerContribution { get; private set; }
        [JsonProperty]
        public decimal? ThirdPartyContribution { get; private set; }
    }
}
