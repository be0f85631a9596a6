/*
 * Value pair linking a bundle to the one before it, formatted by ToString as {previous, current}
 * from each bundle's Id. Previous may be null and then prints as <null>.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Storage
{
    /// <summary>
    /// Both fields are readonly, so a link never changes after construction; copies of the struct
    /// refer to the same two bundles.
    /// </summary>
    public struct BundleLink
    {
        private readonly IStoreBundle previous;
        private readonly IStoreBundle current;

        public BundleLink
        (
            IStoreBundle previous, 
            IStoreBundle current
        )
        {
            this.previous = previous;
            this.current = current;
        }

        public IStoreBundle Previous => this.previous;

        public IStoreBundle Current => this.current;

        public override string ToString()
        {
            return "{" + string.Join(", ", ToStringAtoms) + "}";
        }

        private IEnumerable<string> ToStringAtoms
        {
            get
            {
                yield return this.previous == null ? "<null>" : $"{this.previous.Id}";
                yield return $"{this.current.Id}";
            }
        }
    }
}
