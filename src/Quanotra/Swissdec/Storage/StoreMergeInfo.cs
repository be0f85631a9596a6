/*
 * Result of a merge: the resulting store and the cases it gained or updated, each kept as given.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Storage
{
    public class StoreMergeInfo : IStoreItem
    {
        /// <summary>
        /// The sequences are kept as passed, so a lazy sequence is evaluated again on each read.
        /// </summary>
        public StoreMergeInfo(IStore store, IEnumerable<IStoreCase> newCases, IEnumerable<IStoreCase> updatedCases)
        {
            this.Store = store;
            this.NewCases = newCases;
            this.UpdatedCases = updatedCases;
        }

        public IStore Store
        {
            get;
        }
        
        public IEnumerable<IStoreCase> NewCases
        {
            get;
        }
        
        public IEnumerable<IStoreCase> UpdatedCases
        {
            get;
        }
    }
}
