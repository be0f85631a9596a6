using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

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
  }
}
