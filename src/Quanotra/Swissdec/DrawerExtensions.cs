/*
 * Extension methods that expose a drawer's cases as bundles, messages and documents, and flatten
 * these over several drawers. Each multi-drawer method is a SelectMany over its single-drawer
 * counterpart, and GetChanges hands off to DrawerChanges.Create.
 */
using System.Collections.Generic;
using System.Linq;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec
{
    public static class DrawerExtensions
    {
        #region IDrawer Extension Methods
        
        /// <summary>
        /// Steps are the bundles of the drawer's cases, obtained through the extensions on the case
        /// sequence.
        /// </summary>
        public static IEnumerable<IStoreBundle> Steps(this IDrawer self)
        {
            return self.Cases.Bundles();
        }

        public static IEnumerable<IMessage> Messages(this IDrawer self)
        {
            return self.Cases.Messages();
        }

        public static IEnumerable<IDocument> Documents(this IDrawer self)
        {
            return self.Cases.Documents();
        }

        public static IEnumerable<IStoreCase> Cases(this IEnumerable<IDrawer> self)
        {
            return self.SelectMany(x => x.Cases);
        }
        
        public static IEnumerable<CaseId> CaseIds(this IEnumerable<IDrawer> self)
        {
            return self.SelectMany(x => x.CaseIds);
        }

        public static IEnumerable<IStoreBundle> Steps(this IEnumerable<IDrawer> self)
        {
            return self.SelectMany(x => x.Steps());
        }

        public static IEnumerable<IMessage> Messages(this IEnumerable<IDrawer> self)
        {
            return self.SelectMany(x => x.Messages());
        }

        public static IEnumerable<IDocument> Documents(this IEnumerable<IDrawer> self)
        {
            return self.SelectMany(x => x.Documents());
        }

        /// <summary>
        /// The receiver is taken as the newer drawer. The result is null when both arguments are
        /// the same instance or when no case was added, removed or changed.
        /// </summary>
        public static DrawerChanges GetChanges(this IDrawer self, IDrawer older, System.Collections.Generic.IEqualityComparer<CaseId> caseIdComparer)
        {
            return DrawerChanges.Create(self, older, caseIdComparer);
        }

        #endregion
    }
}
