/*
 * Converts a ReceiverId into a Storage.StoreReceiverId by parsing its InstanceName, and turns null
 * into null.
 */
using Alririo.Net;
using Alririo.Serialization;
using Elm;
using Elm.Data;
using Alririo.Xml;

namespace Elm
{
    public static class ReceiverIdExtensions
    {
        public static Storage.StoreReceiverId ToStoreReceiverId(this ReceiverId self)
        {
            return self == null
                    ? null
                    : Storage.StoreReceiverId.Parse(self.InstanceName);
        }
    }
}
