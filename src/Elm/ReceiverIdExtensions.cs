/*
 * Replaces a null receiver id with ReceiverId.Unknown.
 */
namespace Elm
{
	public static class ReceiverIdExtensions
	{
		public static ReceiverId EnsureNonNull(this ReceiverId self)
		{
			return self == null ? ReceiverId.Unknown : self;
		}
	}
}
