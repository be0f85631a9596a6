/*
 * Builds the id hierarchy from a case id: a bundle id adds a request key (request kind and
 * receiver) and an optional request index, a message id adds a message kind to that, and a
 * document id adds the name info on top.
 */
namespace Quanotra
{
    using Swissdec;
    using Swissdec.Storage;

    public static class CaseIdExtensions
    {
        public static bool IsEiv(this CaseId self)
        {
            return self.Configuration.IsElmEiv();
        }

        public static BundleId CreateBundleId(this CaseId self, RequestKind requestKind, StoreReceiverId specificReceiverId, int? requestIndex)
        {
            return new BundleId(self, new RequestKey(requestKind, specificReceiverId), requestIndex);
        }

        /// <summary>
        /// Every request field is read from the parsed document name, so the message and document
        /// ids below share exactly this bundle id.
        /// </summary>
        public static BundleId CreateBundleId(this CaseId self, DocumentNameInfo nameInfo)
        {
            return new BundleId(self, new RequestKey(nameInfo.RequestKind, nameInfo.StoreReceiverId), nameInfo.RequestIndex);
        }

        public static MessageId CreateMessageId(this CaseId self, DocumentNameInfo nameInfo)
        {
            return new MessageId(self.CreateBundleId(nameInfo), nameInfo.MessageKind);
        }

        public static DocumentId CreateDocumentId(this CaseId self, DocumentNameInfo nameInfo)
        {
            return new DocumentId(self.CreateMessageId(nameInfo), nameInfo);
        }
    }
}
