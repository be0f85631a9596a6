/*
 * Holds one bundle's request XML together with optional signed request, signed response and
 * response documents, and takes its store and Id from the wrapped IStoreBundle. Instances are
 * immutable; With rebinds the same documents to the bundle with the same Id in another store.
 */
using System.Xml.Linq;
using System.Xml;

namespace Quanotra.Swissdec.Storage
{
    public class BundleData : IStoreItem
    {
        private readonly IStoreBundle storeBundle;
        private readonly XDocument requestData;
        private readonly XmlDocument signedRequestData;
        private readonly XmlDocument signedResponseData;
        private readonly XDocument responseData;

        /// <summary>
        /// Only the request document is required; the signed and response documents default to null
        /// and are kept exactly as given.
        /// </summary>
        public BundleData(IStoreBundle storeBundle, XDocument requestData, XmlDocument signedRequestData = null, XmlDocument signedResponseData = null, XDocument responseData = null)
        {
            this.storeBundle = storeBundle;
            this.requestData = requestData;
            this.signedRequestData = signedRequestData;
            this.signedResponseData = signedResponseData;
            this.responseData = responseData;
        }

        public IStore Store => this.storeBundle.Store;

        public BundleId Id => this.storeBundle.Id;

        public IStoreBundle StoreBundle => this.storeBundle;

        public XDocument RequestData => this.requestData;

        public XmlDocument SignedRequestData => this.signedRequestData;
        
        public XmlDocument SignedResponseData => this.signedResponseData;

        public XDocument ResponseData => this.responseData;

        public BundleData With(IStore store)
        {
            // A null store keeps the current bundle; otherwise the bundle is looked up by Id in
            // the given store, so the documents follow the Id rather than the store object.
            var storeBundle = store == null ? this.storeBundle : store.GetBundle(this.storeBundle.Id);

            // If the store hands back the very same bundle instance, this object is reused instead
            // of copying the documents into a new one.
            if (object.ReferenceEquals(storeBundle, this.storeBundle))
            {
                return this;
            }

            return new BundleData(storeBundle, this.requestData, this.signedRequestData, this.signedResponseData, this.responseData);
        }

        public override string ToString()
        {
            return this.Id.ToString();
        }
    }
}
