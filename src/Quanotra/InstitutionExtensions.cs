/*
 * True only when the addressees yield a non-null entry for the institution's reference id with
 * ProcessByDistributor set.
 */
using Quanotra.Swissdec.Data;

namespace Quanotra
{
    public static class InstitutionExtensions
    {
        public static bool IsProcessed(this IInstitution source, Addressees addressees)
        {
            var reference = addressees[source.ReferenceId];

            return reference?.ProcessByDistributor == true;
        }
    }
}
