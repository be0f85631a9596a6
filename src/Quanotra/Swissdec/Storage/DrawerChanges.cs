/*
 * Computes the case-level difference between a newer and an older version of a drawer and renders
 * it as text. Create splits case ids into added, removed and kept, and asks CaseChanges.Create
 * about each kept case. It returns null when nothing differs, so callers treat null as no change.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Storage
{
    using Alririo.Linq;

    public class DrawerChanges
    {
        //-----------------------------------------------------------------------
        // API public

        internal static DrawerChanges Create(IDrawer newDrawer, IDrawer oldDrawer, IEqualityComparer<CaseId> caseIdComparer)
        {
            // This is a reference comparison, so the same instance counts as unchanged without its
            // cases being inspected.
            if (newDrawer != oldDrawer)
            {
                // Materialized once because it feeds both Except calls and the per-case
                // comparison. Example: new ids {A,B,C} and old ids {B,C,D} give kept {B,C}, added
                // {A} and removed {D}. These set operations use CaseId's default equality;
                // caseIdComparer reaches only CaseChanges.Create.
                var existingCaseIds = newDrawer.CaseIds.Intersect (oldDrawer.CaseIds).ToArray();
                var addedCaseIds = newDrawer.CaseIds.Except (existingCaseIds);
                var removedCaseIds = oldDrawer.CaseIds.Except (existingCaseIds);

                var addedCases = addedCaseIds.Select (caseId => newDrawer.GetCase (caseId)).ToArraySlim();
                var removedCases = removedCaseIds.Select (caseId => oldDrawer.GetCase (caseId)).ToArraySlim();
                var changedCases = existingCaseIds.Select (caseId => Storage.CaseChanges.Create (newDrawer.GetCase (caseId), oldDrawer.GetCase (caseId), caseIdComparer)).NonNull().ToArraySlim();

                // With all three arrays empty, control falls through to return null.
                if (addedCases.Length + removedCases.Length + changedCases.Length > 0)
                {
                    return new DrawerChanges (newDrawer, oldDrawer, addedCases, removedCases, changedCases);
                }
            }

            return null;
        }

        public IDrawer NewDrawer { get; private set; }
        public IDrawer OldDrawer { get; private set; }
        public IEnumerable<IStoreCase> AddedCases { get; private set; }
        public IEnumerable<IStoreCase> RemovedCases { get; private set; }
        public IEnumerable<CaseChanges> CasesChanges { get; private set; }

        public override string ToString()
        {
            return this.ToString (Alririo.Indent.Zero);
        }

        internal string ToString(Alririo.IIndent indent)
        {
            return indent.Join (this.ToStringAtoms (indent));
        }
        private IEnumerable<string> ToStringAtoms(Alririo.IIndent indent)
        {
            // Removed cases come first with a minus sign, then added ones with a plus sign, then
            // each nested case diff one indent level deeper.
            return this.RemovedCases.Select (x => "-" + x)
                .Concat (this.AddedCases.Select (x => "+" + x))
                .Concat (this.CasesChanges.Select (x => x.ToString (indent.Increment ())));
        }

        //-----------------------------------------------------------------------
        // Implémentation

        private DrawerChanges(IDrawer newDrawer, IDrawer oldDrawer, IEnumerable<IStoreCase> addedCases, IEnumerable<IStoreCase> removedCases, IEnumerable<CaseChanges> caseChanges)
        {
            this.NewDrawer = newDrawer;
            this.OldDrawer = oldDrawer;
            this.AddedCases = addedCases;
            this.RemovedCases = removedCases;
            this.CasesChanges = caseChanges;
        }
    }
}
