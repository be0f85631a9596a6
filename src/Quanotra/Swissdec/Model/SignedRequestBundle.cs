using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Model
{
    /// <summary>
    /// Holds a signed request together with the bundle it follows, and derives case and receiver
    /// identifiers from them.
    /// </summary>
    public class SignedRequestBundle
  {
    public SignedRequestBundle(BundleId bundleId, SignedRequest signedRequest, IResponseBundle previousBundle)
    {
      this.BundleId        = bundleId;
      this.SignedRequest   = signedRequest;
      this.PreviousBundle  = previousBundle;
    }

    public BundleId BundleId { get; }

    public SignedRequest SignedRequest { get; }

    public IResponseBundle PreviousBundle { get; }

    public CaseId CaseId => this.BundleId.CaseId;

    public ServiceRequest Request => this.SignedRequest.Message;

    /// <summary>
    /// The configuration version comes from the request's decimal version, not from the case.
    /// </summary>
    public ConfigurationId ConfigurationId => new ConfigurationId(this.CaseId.Configuration, Request.DecimalVersion);

    public RequestKind RequestKind => this.Request.GetRequestKind(this.CaseId.Configuration);

    /// <summary>
    /// The first send request in the chain. A bundle with no previous bundle must itself hold a
    /// SendRequest, or this is null.
    /// </summary>
    public SendRequest InitialRequest => this.PreviousBundle?.InitialRequest ?? this.Request as SendRequest;

    public ReceiverId SpecificReceiverReferenceId => this.Request?.GetSpecificReceiverReferenceId(this.InitialRequest);

    public CaseReceiverId SpecificCaseReceiverReferenceId => new CaseReceiverId(this.CaseId, this.SpecificReceiverReferenceId);

    /// <summary>
    /// Writes the request into the bundle's case in the given store (the XML message and its
    /// signed SOAP form) and returns the changed case.
    /// </summary>
    internal virtual IStoreCase SaveBundle(IStore store, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      return this.SaveMessage(store.GetCase(this.CaseId), MessageKind.Request, this.SignedRequest.Document, this.SignedRequest.SignedDocument);
    }

    /// <summary>
    /// Adds the documents of one message under the bundle's request kind, receiver and index (a
    /// document that is already there is written again) and returns the changed case.
    /// </summary>
    protected IStoreCase SaveMessage(IStoreCase storeCase, MessageKind messageKind, XDocument document, XmlDocument signedDocument)
    {
      var bundleId = this.BundleId;

      var xmlDocument = storeCase.AddDocument(bundleId.RequestKind, messageKind, DocumentKind.Xml, bundleId.SpecificReceiverId, bundleId.Index);
      xmlDocument.Save(document);
      storeCase = xmlDocument.Case;

      if (signedDocument != null)
      {
        var soapDocument = storeCase.AddDocument(bundleId.RequestKind, messageKind, DocumentKind.Soap, bundleId.SpecificReceiverId, bundleId.Index);
        soapDocument.Save(signedDocument);
        storeCase = soapDocument.Case;
      }

      return storeCase;
    }
  }
}
