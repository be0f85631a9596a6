/*
 * Computes the drawer-level difference between two store versions and renders it as text. Create
 * matches drawers by kind and reports kinds present on only one side as added or removed drawers.
 * It asks DrawerChanges.Create about each kind present in both and keeps only the drawers reported
 * as changed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Storage
{
    using Alririo.Linq;

    public class StoreChanges
    {
        //-----------------------------------------------------------------------
        // API public

        internal static StoreChanges Create(IStore newStore, IStore oldStore, IEqualityComparer<CaseId> caseIdComparer)
        {
            // This is a reference comparison, and the same instance yields null. Unlike
            // DrawerChanges.Create, any two distinct stores give a StoreChanges, even when all
            // three arrays are empty.
            if (newStore != oldStore )
            {
                // Materialized once because it feeds both Except calls and the per-kind
                // comparison. Example: new kinds {X,Y} and old kinds {Y,Z} give existing {Y},
                // added drawer X from the new store and removed drawer Z from the old store.
                var existingDrawers = newStore.DrawerKinds.Intersect (oldStore.DrawerKinds).ToArray ();
                var addedDrawerKinds = newStore.DrawerKinds.Except (existingDrawers);
                var removedDrawerKinds = oldStore.DrawerKinds.Except (existingDrawers);

                var addedDrawers = addedDrawerKinds.Select (drawerKind => newStore.GetDrawer (drawerKind)).ToArraySlim ();
                var removedDrawers = removedDrawerKinds.Select (drawerKind => oldStore.GetDrawer (drawerKind)).ToArraySlim ();
                // Kinds for which DrawerChanges.Create returns null are dropped, including kinds
                // where both stores return the same drawer instance.
                var changedDrawers = existingDrawers.Select (drawerKind => DrawerChanges.Create (newStore.GetDrawer (drawerKind), oldStore.GetDrawer (drawerKind), caseIdComparer)).NonNull ().ToArraySlim ();

                return new StoreChanges (newStore, oldStore, addedDrawers, removedDrawers, changedDrawers);
            }

            return null;
        }

        public IStore NewStore { get; private set; }
        public IStore OldStore { get; private set; }
        public IEnumerable<IDrawer> AddedDrawers { get; private set; }
        public IEnumerable<IDrawer> RemovedDrawers { get; private set; }
        public IEnumerable<DrawerChanges> DrawersChanges { get; private set; }

        public override string ToString()
        {
            return this.ToString (Alririo.Indent.Zero);
        }

        internal string ToString(Alririo.IIndent indent)
        {
            return "{" + indent.Join (this.ToStringAtoms (indent)) + "}";
        }
        private IEnumerable<string> ToStringAtoms(Alririo.IIndent indent)
        {
            return this.RemovedDrawers.Select (x => "-" + x)
                .Concat (this.AddedDrawers.Select (x => "+" + x))
                .Concat (this.DrawersChanges.Select (x => x.ToString (indent.Increment ())));
        }

        //-----------------------------------------------------------------------
        // Implémentation

        private StoreChanges(IStore newStore, IStore oldStore, IEnumerable<IDrawer> addedDrawers, IEnumerable<IDrawer> removedDrawers, IEnumerable<DrawerChanges> drawersChanges)
        {
            this.NewStore = newStore;
            this.OldStore = oldStore;
            this.AddedDrawers = addedDrawers;
            this.RemovedDrawers = removedDrawers;
            this.DrawersChanges = drawersChanges;
        }
    }
}
