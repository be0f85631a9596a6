/*
 * Orders store bundles by the request index in their Id; Comparer<int?>.Default places bundles
 * without an index before any indexed one.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Storage
{
    public class BundleComparerByIndex : IComparer<IStoreBundle>
    {
        public static readonly BundleComparerByIndex Default = new BundleComparerByIndex();

        public int Compare(IStoreBundle x, IStoreBundle y)
        {
            return Comparer<int?>.Default.Compare(x.Id.Index, y.Id.Index);
        }
    }
}
