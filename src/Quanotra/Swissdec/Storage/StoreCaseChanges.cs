/*
 * Holds, for two store versions, the cases added and removed at store level plus the per-case
 * diffs, and renders them as text. It has no factory; the internal constructor stores the given
 * sequences as they are.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Storage
{
    using Alririo.Linq;
    
    public class StoreCaseChanges
    {
        //-----------------------------------------------------------------------
        // API public

        internal StoreCaseChanges(IStore newStore, IStore oldStore, IEnumerable<IStoreCase> addedCases, IEnumerable<IStoreCase> removedCases, IEnumerable<CaseChanges> caseChanges)
        {
            this.NewStore = newStore;
            this.OldStore = oldStore;
            this.AddedCases = addedCases;
            this.RemovedCases = removedCases;
            this.CaseChanges = caseChanges;
        }

        public IStore NewStore { get; private set; }
        public IStore OldStore { get; private set; }
        public IEnumerable<IStoreCase> AddedCases { get; private set; }
        public IEnumerable<IStoreCase> RemovedCases { get; private set; }
        public IEnumerable<CaseChanges> CaseChanges { get; private set; }

        public override string ToString()
        {
            return this.ToString (Alririo.Indent.Zero);
        }

        internal string ToString(Alririo.IIndent indent)
        {
            return "{" + indent.Join (this.ToStringAtoms (indent)) + "}";
        }
        /// <summary>
        /// Removed cases come first with a minus sign, then added ones with a plus sign, then the
        /// case diffs rendered at the same indent, not one level deeper as in DrawerChanges.
        /// </summary>
        private IEnumerable<string> ToStringAtoms(Alririo.IIndent indent)
        {
            return this.RemovedCases.Select (x => "-" + x)
                .Concat (this.AddedCases.Select (x => "+" + x))
                .Concat (this.CaseChanges.Select (x => x.ToString (indent)));
        }
    }
}
