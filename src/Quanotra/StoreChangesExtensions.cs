/*
 * Flattens drawer-level store changes into case-level changes. A case counts as added when its
 * whole drawer was added or when it was added inside a changed drawer; removed cases are gathered
 * the same way. Per-case changes come only from changed drawers.
 */
using System.Linq;
using Alririo.Linq;

namespace Quanotra
{
    using Swissdec;
    using Swissdec.Storage;

    public static class StoreChangesExtensions
    {
        public static StoreCaseChanges ToCaseChanges(this StoreChanges self)
        {
            // ToArraySlim materializes each list once, so the returned object holds arrays and not
            // lazy queries over the drawers.
            var addedCases = self
                             .AddedDrawers
                             .SelectMany(d => d.Cases)
                             .Concat(self
                                     .DrawersChanges
                                     .SelectMany(dc => dc.AddedCases))
                             .ToArraySlim();

            var removedCases = self
                               .RemovedDrawers
                               .SelectMany(d => d.Cases)
                               .Concat(self
                                       .DrawersChanges
                                       .SelectMany(dc => dc.RemovedCases))
                               .ToArraySlim();

            var caseChanges = self.DrawersChanges
                                 .SelectMany(dc => dc.CasesChanges)
                                 .ToArraySlim();

            return new StoreCaseChanges(self.NewStore, self.OldStore, addedCases, removedCases, caseChanges);
        }
    }
}
