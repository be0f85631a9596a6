/*
 * Defines enums for version and service domain, plus helpers that list versions newest first and
 * check whether a version is in the accepted range.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Quanotra.Swissdec
{
    public enum SwissdecVersion
    {
        Unknown = 0,
        [Description("2.2")]
        V2 = 2,
        [Description("3.0")]
        V3 = 3,
        [Description("4.0")]
        V4 = 4
    }

    public enum ServiceDomain
    {
        Elm,
        Kle,
        Sua
    }

    public static class SwissdecVersions
    {
        public static IEnumerable<SwissdecVersion> Actual()
        {
            yield return SwissdecVersion.V4;
            yield return SwissdecVersion.V3;
            yield return SwissdecVersion.V2;
        }

        /// <summary>
        /// Compares underlying values, so only 3 and 4 pass. Unknown (0) and V2 (2) return false,
        /// even though Actual yields V2.
        /// </summary>
        public static bool IsValid(this SwissdecVersion self) =>
            self >= SwissdecVersion.V3 && self <= SwissdecVersion.V4;
    }
}
