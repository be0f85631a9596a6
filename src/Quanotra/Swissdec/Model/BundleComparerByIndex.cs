/*
 * Orders bundles by the nullable Index of their ids using the default int? comparer, under which a
 * bundle with a null index sorts before every numbered one.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Model
{
    public class BundleComparerByIndex
        : IComparer<IBundle>
    {
        public static readonly BundleComparerByIndex Default = new BundleComparerByIndex();

        public int Compare(IBundle x, IBundle y)
        {
            return Comparer<int?>.Default.Compare(x.Id.Index, y.Id.Index);
        }
    }
}
