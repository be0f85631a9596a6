/*
 * Classifies a plausibility status by the interface its runtime object implements. Pending covers
 * both processing and delayed; a null source gives false from every method.
 */
using Quanotra.Swissdec.Data;

namespace Quanotra
{
    public static class Extensions
    {
        public static bool Pending(this IPlausibilityStatus source)
        {
            return source is IProcessing || source is IDelayed;
        }

        public static bool Success(this IPlausibilityStatus source)
        {
            return source is ISuccess;
        }

        public static bool Ignored(this IPlausibilityStatus source)
        {
            return source is IIgnored;
        }
    }
}
