/*
 * Supplies two receiver id comparers that both order by domain first and hash by domain only.
 * Loose treats an empty instance name as a match for any instance of the same domain, while Strict
 * requires the instance names to match, ignoring case. Get chooses one of them by flag.
 */
using System;

namespace Quanotra.Swissdec
{
    public class ReceiverIdComparer
    {
        public static IReceiverIdComparer Get(bool strict)
        {
            return strict ? ReceiverIdComparer.Strict : ReceiverIdComparer.Loose;
        }

        public static readonly IReceiverIdComparer Loose = new LooseComparer();
        public static readonly IReceiverIdComparer Strict = new StrictComparer();

        private class LooseComparer : IReceiverIdComparer
        {
            public int GetHashCode(ReceiverId source)
            {
                if (source != null)
                {
                    //.. only the domain ID hash code is used, since an empty instance name matches any instance of the domain
                    return source.DomainId.GetHashCode();
                }
                return 0;
            }

            /// <summary>
            /// An id with no instance equals both X[a] and X[b] in one domain, while X[a] and X[b]
            /// differ from each other. Names compare in the invariant culture ignoring case, so
            /// X[a] equals X[A].
            /// </summary>
            public bool Equals(ReceiverId x, ReceiverId y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                // A single null is unequal; two nulls were already caught by the reference check.
                if (x is null || y is null)
                {
                    return false;
                }
                if (x.DomainId != y.DomainId)
                {
                    return false;
                }
                if (!string.IsNullOrEmpty(x.InstanceName) && !string.IsNullOrEmpty(y.InstanceName) && !StringComparer.InvariantCultureIgnoreCase.Equals(x.InstanceName, y.InstanceName))
                {
                    return false;
                }
                return true;
            }

            public int Compare(ReceiverId x, ReceiverId y)
            {
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }
                // Nulls sort first.
                if (x is null)
                {
                    return -1;
                }
                if (y is null)
                {
                    return 1;
                }
                var cmp = x.DomainId.CompareTo(y.DomainId);
                // Within a domain, the ids order by instance name, with an empty name first, so the
                // order stays transitive.
                if (cmp == 0)
                {
                    // Ordering tells empty and non-empty names apart, so Compare can return
                    // non-zero for ids that Equals reports as equal.
                    return StringComparer.InvariantCultureIgnoreCase.Compare(x.InstanceName ?? string.Empty, y.InstanceName ?? string.Empty);
                }
                return cmp;
            }
        }

        private class StrictComparer : IReceiverIdComparer
        {
            public int GetHashCode(ReceiverId source)
            {
                // Sharing the domain-only hash keeps it consistent, because strictly equal ids
                // always share a domain.
                return Loose.GetHashCode(source);
            }

            public bool Equals(ReceiverId x, ReceiverId y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (x is null || y is null)
                {
                    return false;
                }
                // Here an empty name equals only another empty name.
                return x.DomainId == y.DomainId && StringComparer.InvariantCultureIgnoreCase.Equals(x.InstanceName, y.InstanceName);
            }
            public int Compare(ReceiverId x, ReceiverId y)
            {
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }
                if (x is null)
                {
                    return -1;
                }
                if (y is null)
                {
                    return 1;
                }
                var cmp = x.DomainId.CompareTo(y.DomainId);
                return cmp == 0 ? StringComparer.InvariantCultureIgnoreCase.Compare(x.InstanceName, y.InstanceName) : cmp;
            }
        }
    }
}
