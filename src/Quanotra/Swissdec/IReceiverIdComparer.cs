using System.Collections.Generic;

namespace Quanotra.Swissdec
{
    /// <summary>
    /// Equality, hashing and ordering of receiver ids by one rule (see ReceiverIdComparer).
    /// </summary>
    public interface IReceiverIdComparer : IEqualityComparer<ReceiverId>, IComparer<ReceiverId>
    {
    }
}
