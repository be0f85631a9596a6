/*
 * Maps a null receiver id to the shared ReceiverId.Unknown and passes any other id through
 * unchanged.
 */
namespace Quanotra
{
    public static partial class ReceiverIdExtensions
    {
        public static Swissdec.ReceiverId EnsureNonNull(this Swissdec.ReceiverId self)
        {
            return self != null ? self : Swissdec.ReceiverId.Unknown;
        }
    }
}
