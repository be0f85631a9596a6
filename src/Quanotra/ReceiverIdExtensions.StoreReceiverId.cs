/*
 * Converts a ReceiverId to a StoreReceiverId by parsing its InstanceName, and passes null through
 * unchanged.
 */
using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;

namespace Quanotra
{
	public static partial class ReceiverIdExtensions
	{
		public static StoreReceiverId ToStoreReceiverId(this ReceiverId self)
		{
			if (self == null)
			{
				return null;
			}
			return StoreReceiverId.Parse (self.InstanceName);
		}
	}
}
