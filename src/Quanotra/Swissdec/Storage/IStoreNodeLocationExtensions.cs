/*
 * Helpers for store node locations: choosing a given parent or falling back to a child's parent,
 * and listing the names of the leaves or nodes a location enumerates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Alririo.Linq;

using static Alririo.Linq.AlririoCore_LinqExtensions;

namespace Quanotra.Swissdec.Storage
{
  public static class IStoreNodeLocationExtensions
  {
    public static IStoreNodeLocation ValueOrParentOf(this IStoreNodeLocation parentLocation, IStoreLocation childLocation)
    {
      if (parentLocation != null)
      {
        return parentLocation;
      }
      else
      {
        return childLocation.Parent;
      }
    }

    public static IEnumerable<string> GetLeafNames(this IStoreNodeLocation self, CancellationToken cancellationToken = default)
    {
      // ToArray enumerates at once, so the store is read and cancellation is checked during this
      // call, not later when the caller iterates.
      return self.EnumerateLeaves().ThrowIfCanceled(cancellationToken).Select(leaf => leaf.Name).ToArray();
    }

    public static IEnumerable<string> GetNodeNames(this IStoreNodeLocation self, CancellationToken cancellationToken = default)
    {
      return self.EnumerateNodes().ThrowIfCanceled(cancellationToken).Select(node => node.Name).ToArray();
    }
  }
}
