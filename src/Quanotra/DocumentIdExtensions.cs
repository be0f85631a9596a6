/*
 * Answers IsEiv for a document id by asking its case id.
 */
using Quanotra.Swissdec.Storage;

namespace Quanotra;

public static class DocumentIdExtensions
{
    public static bool IsEiv(this DocumentId self)
    {
        return self.CaseId.IsEiv();
    }
}
