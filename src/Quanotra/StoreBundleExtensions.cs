using System.Collections.Generic;
using System.Linq;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;

namespace Quanotra;

/// <summary>
/// Navigation and linking helpers over store bundles, their messages and documents.
/// </summary>
public static class StoreBundleExtensions
{
    public static IDocument CreateDocument(this IStoreBundle self, MessageKind messageKind, DocumentKind documentKind)
    {
        return self.Case.AddDocument(self.Id.RequestKind, messageKind, documentKind, self.Id.SpecificReceiverId);
    }

    public static IDocument GetDocument(this IStoreBundle self, DocumentId documentId)
    {
        return self.GetMessage(documentId.MessageId).GetDocument(documentId);
    }

    public static IEnumerable<IDocument> Documents(this IStoreBundle self)
    {
        return self.Messages.Documents();
    }

    public static IEnumerable<IMessage> Messages(this IEnumerable<IStoreBundle> self)
    {
        return self.SelectMany(x => x);
    }

    public static IEnumerable<IDocument> Documents(this IEnumerable<IStoreBundle> self)
    {
        return self.Messages().SelectMany(x => x);
    }

    /// <summary>
    /// Keeps one bundle per request key, the one with the highest index.
    /// </summary>
    public static IEnumerable<IStoreBundle> LatestOfEachStep(this IEnumerable<IStoreBundle> self)
    {
        return self.GroupBy(bundle => bundle.Id.RequestKey).Select(group => group.Max(BundleComparerByIndex.Default));
    }

    public static IEnumerable<BundleLink> ToLinks(this IEnumerable<IStoreBundle> self)
    {
        // Links between any bundles are defined like this:
        // - Every bundle must be defined exactly once as "current" in the result set,
        //   so we can draw whole links and blocks as a whole
        //   Every bundle can be defined more than once as "previous" in the result set,
        //   so a case can be highlighted by hovering over each block starting from the initial one.
        // - A link can be unknown as indicated by `null`. But we suppose that nothing can be unknown
        //   if a later bundle is known.

        if (!self.Any())
        {
            return Enumerable.Empty<BundleLink>();
        }

        // Groups by step in order of first appearance; pairing consecutive groups relies on the
        // input being ordered by step.
        var stepLinks = self.GroupBy(bundle => bundle.Id.RequestKind).Select(g => g.AsEnumerable());
        var nextStepLinks = stepLinks.Skip(1);

        // Pairs each step with the one before it; the first step is paired with an empty previous
        // step so its bundles still appear once as current.
        return nextStepLinks
            .Zip(stepLinks, (currentStep, previousStep) => new { Current = currentStep, Previous = previousStep })
            .StartWith(new { Current = stepLinks.First(), Previous = Enumerable.Empty<IStoreBundle>() })
            .SelectMany(stepLink =>
            {
                var previousReceiverGroups = stepLink.Previous
                    .GroupBy(b => b.Id.SpecificReceiverId ?? StoreReceiverId.Null);
                return stepLink.Current.GroupBy(b => b.Id.SpecificReceiverId ?? StoreReceiverId.Null)
                    .Select(currentReceiverGroup =>
                    {
                        // A previous group without a receiver id applies to every current
                        // receiver; SingleOrDefault throws if both it and a matching receiver
                        // group exist.
                        var previousReceiverGroupMaybe = previousReceiverGroups
                            .Where(previousReceiverGroup => previousReceiverGroup.Key == StoreReceiverId.Null || previousReceiverGroup.Key == currentReceiverGroup.Key)
                            .SingleOrDefault();
                        var previousBundles = previousReceiverGroupMaybe != null
                            ? previousReceiverGroupMaybe.Select(a => a)
                            : Enumerable.Empty<IStoreBundle>();
                        var currentBundles = currentReceiverGroup.Select(a => a);
                        return new
                        {
                            Previous = previousBundles,
                            Current = currentBundles
                        };
                    });
            })
            .SelectMany(receiverLink =>
            {
                var currentBundles = receiverLink.Current;
                var nextBundles = currentBundles.Skip(1);
                // Within one receiver group each bundle links to the one before it, and the first
                // links to the last bundle of the previous step, or null if none.
                return currentBundles.Zip(nextBundles, (previousBundle, currentBundle) => new BundleLink(previousBundle, currentBundle))
                    .StartWith(new BundleLink(receiverLink.Previous.LastOrDefault(), currentBundles.First()));
            })
            .ToArray();
    }
}
