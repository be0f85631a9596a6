/*
 * Answers IsEiv for a message id by asking its case id.
 */
using Quanotra.Swissdec.Storage;

namespace Quanotra;

public static class MessageIdExtensions
{
    public static bool IsEiv(this MessageId self)
    {
        return self.CaseId.IsEiv();
    }
}
