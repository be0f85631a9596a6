/*
 * Flattens the documents of all messages into one sequence, in message order, lazily.
 */
using System.Collections.Generic;
using System.Linq;
using Quanotra.Swissdec.Storage;

namespace Quanotra;

public static class MessageExtensions
{
    public static IEnumerable<IDocument> Documents(this IEnumerable<IMessage> self)
    {
        return self.SelectMany(x => x.Documents);
    }
}
