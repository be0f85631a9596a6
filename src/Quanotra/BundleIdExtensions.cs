/*
 * Answers IsEiv for a bundle by asking its case id.
 */
using Quanotra.Swissdec.Storage;

namespace Quanotra;

public static class BundleIdExtensions
{
    public static bool IsEiv(this BundleId self)
    {
        return self.CaseId.IsEiv();
    }
}
