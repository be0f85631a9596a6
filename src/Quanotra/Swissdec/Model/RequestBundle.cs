/*
 * Builds request bundles for a case and completes them by transmitting their request. For an EIV
 * configuration, the request is signed (and encrypted unless the configuration is plain), wrapped
 * as a signed EIV bundle and saved, which ends its completion. Any other configuration uploads the
 * request through the PIV SOAP service, wraps the reply as a signed response bundle that may
 * replace the previous response, saves it, and continues completing from that response. Completion
 * errors, whether thrown or reported, reach subscribers as an error notification.
 */
using Alririo.Xml.Validation;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using Alririo.Xml.Security;
using Alririo.Net.Soap;
using System.Xml;
using System.Reactive.Linq;
using System.Reactive;
using Alririo.Reactive.Linq;
using System.Reactive.Concurrency;
using System.Threading;



namespace Quanotra.Swissdec.Model
{
	public class RequestBundle :
		Bundle,
		IRequestBundle
	{
		/// <summary>
		/// A document that fails to load still yields a bundle without a request. It is returned
		/// when the case manifest records a fault and is otherwise thrown inside a BundleException.
		/// The filter excludes cancellation, which propagates unchanged.
		/// </summary>
		public static RequestBundle Create
		(
			IDocument requestDocument,
			IResponseBundle previousBundle,
			bool loaded,
			CancellationToken cancellationToken
		)
		{
			var bundleId = requestDocument.Id.BundleId;
			var manifestData = requestDocument.Case.Manifest.Data;

			try
			{
				var request = Bundle.LoadDocument<ServiceRequest> (requestDocument, cancellationToken);

				return new RequestBundle (bundleId, manifestData, request, previousBundle, loaded);
			}
			catch (Exception e) when (!(e is OperationCanceledException))
			{
				var bundle = new RequestBundle (bundleId, manifestData, previousBundle, loaded);

				if (manifestData.Fault != null)
					return bundle;

				throw new BundleException (bundle, e);
			}
		}


		internal static IRequestBundle Create(CaseId caseId, ICaseManifestData manifestData)
		{
			// A case without stored bundles starts at its initial step: the export of an EIV case,
			// else the send of the declaration.
			var bundleId = caseId.CreateBundleId (caseId.IsEiv () ? Swissdec.RequestKind.Export : Swissdec.RequestKind.Send, null, null);
			var requestBundle = new RequestBundle (bundleId, manifestData, null, true);

			return requestBundle;
		}


		internal static IRequestBundle Create
		(
			CaseId caseId,
			ICaseManifestData manifestData,
			IResponseBundle previousBundle,
			ServiceRequestFactory requestFactory
		)
		{
			// Without a factory the kind falls back to the initial send, but the lines below still
			// dereference the factory.
			var requestKind = requestFactory?.RequestKind ?? Swissdec.RequestKind.Send;
			// The previous bundle's kind and index are passed lazily; with no previous bundle,
			// both lambdas yield null.
			var index = requestKind.GetStepIndex
			(
				() => previousBundle?.Id.RequestKind,
				() => previousBundle?.Id.Index
			);

			var receiverReferenceId = requestFactory.SpecificReceiverReferenceId.ToStoreReceiverId ();
			var bundleId = caseId.CreateBundleId (requestKind, receiverReferenceId, index);

			// A terminal factory yields a TerminalBundle that carries no request and no manifest
			// data.
			if (requestFactory.IsTerminalFactory)
				return new TerminalBundle (bundleId, previousBundle, requestFactory.SpecificReceiverInstanceId, requestFactory.SpecificReceiverReferenceId);

			var request = requestFactory.Create ();
			var requestBundle = new RequestBundle (bundleId, manifestData, request, previousBundle, false);

			return requestBundle;
		}
		

		internal static RequestBundle CreateMock(BundleId bundleId, ServiceRequest request)
		{
			return new RequestBundle (bundleId, null, request, null, false);
		}


		private RequestBundle(BundleId bundleId, ICaseManifestData manifestData, ServiceRequest request, IResponseBundle previousBundle, bool loaded)
			: base (bundleId, manifestData, request, previousBundle, loaded)
		{
		}


		private RequestBundle(BundleId bundleId, ICaseManifestData manifestData, IResponseBundle previousBundle, bool loaded)
			: base (bundleId, manifestData, previousBundle, loaded)
		{
		}


		private RequestBundle(RequestBundle template, ICaseManifestData manifestData)
			: base (template, manifestData)
		{
		}


		/// <summary>
		/// Every bundle that is not canceled is to be completed, whatever the current steps are.
		/// </summary>
		public override bool ToBeCompleted(IEnumerable<ReceiverTransmissionStep> currentSteps)
		{
			return !this.IsCanceled;
		}


		public override IObservable<IResponseBundle> CompleteBundle(IElmServices services, IBundleMonitor monitor, IEnumerable<ReceiverTransmissionStep> currentSteps)
		{
			try
			{
				// A bundle whose document failed to load has no request, so completing it emits
				// nothing and just completes.
				if (this.Request == null)
				{
					return Observable.Empty<IResponseBundle> ();
				}

				var configurationId = this.ConfigurationId;

				if (configurationId.Configuration.IsElmEiv ())
				{
					var eivService = services.GetEivService (configurationId);

					return Export (eivService)
						.SaveAsync (services.StoreService);
				}
				else
				{
					var pivService = services.GetPivService (configurationId);

					// The saved response bundle is completed in turn with the same monitor and
					// steps, and its results are what this call emits.
					return Upload (pivService)
						.Select (signedResponseBundle => signedResponseBundle.TryReplacePrevious (this.PreviousResponseBundle))
						.SelectMany (signedResponseBundle => signedResponseBundle.SaveAsync (services))
						.SelectMany (responseBundle => responseBundle.CompleteBundle (services, monitor, currentSteps));
				}
			}
			catch (Exception e)
			{
				return Observable.Throw<IResponseBundle> (e);
			}
		}


		public override IBundle SetManifestData(ICaseManifestData manifestData)
		{
			if (manifestData == this.ManifestData)
			{
				return this;
			}

			return new RequestBundle (this, manifestData);
		}


		internal IObservable<SignedResponseBundle> Upload(IPivService2 pivService)
		{
			return pivService
				.SoapService
				.Send (this.Request, false)
				.Select
				(
					soapResponse =>
					{
						// A fault or a reply that could not be read ends the upload with its error.
						soapResponse.EnsureSuccess ();
						// The as-casts yield null if the SOAP layer returned other types. The
						// response bundle takes this request bundle's id and previous response.
						var request = soapResponse.Request as ServiceRequest;
						var response = soapResponse.Response as ServiceResponse;
						var signedRequest = new SignedRequest (request, soapResponse.SignedRequestDocument);
						var signedResponse = new SignedResponse (response, soapResponse.SignedResponseDocument);
						var responseBundle = new SignedResponseBundle (this.Id, signedRequest, signedResponse, this.PreviousResponseBundle, false);

						return responseBundle;
					}
				);
		}


		private SignedEivBundle Export(IEivService eivService)
		{
			// The request context is stamped first, so the transmission date and the signature
			// timestamp come from the same reading of the time service.
			var currentTime = eivService.TimeService.Now;

			this.UpdateRequestContext (currentTime);

			var signatureData = new SoapBuilderOptions ()
			{
				SignatureCertificates = new[] { eivService.ClientCertificate },
				Timestamp = currentTime,
			};

			XmlDocument swissdecMessageDocument;

			// A plain configuration takes the signed document; otherwise the server certificate is
			// added and the encrypted document is taken.
			if (eivService.Configuration.IsPlain ())
			{
				var soapBuilder = new SoapBuilder (this.Request.Document);
				var soapDocumentType = soapBuilder.Build (signatureData);

				swissdecMessageDocument = soapDocumentType.SignedDocument;
			}
			else
			{
				signatureData.EncryptionCertificate = eivService.ServerCertificate;

				var soapBuilder = new SoapBuilder (this.Request.Document);
				var soapDocumentType = soapBuilder.Build (signatureData);

				swissdecMessageDocument = soapDocumentType.EncryptedDocument;
			}

			// The signed request bundle only carries the id, the signed request and the previous
			// bundle into the SignedEivBundle.
			var signedRequestBundle = this.CreateSignedRequestBundle (swissdecMessageDocument);
			var signedEivBundle = new SignedEivBundle
				(
					signedRequestBundle.BundleId,
					signedRequestBundle.SignedRequest,
					signedRequestBundle.PreviousBundle
				);
		
			return signedEivBundle;
		}


		private void UpdateRequestContext(DateTimeOffset currentTime)
		{
			// Mutates the request in place; each call asks the shared settings for the next
			// request id.
			var consumerSettings = ConsumerSettings.Instance;
			var requestContext = this.Request.RequestContext;

			requestContext.TransmissionDate = currentTime.LocalDateTime;
			requestContext.RequestId = consumerSettings.NextRequestId ();
			requestContext.MonitoringId = consumerSettings.GetMonitoringId (this.CaseId.Configuration);
		}


		private SignedRequestBundle CreateSignedRequestBundle(XmlDocument signedDocument)
		{
			var signedRequest = new SignedRequest (this.Request, signedDocument);
			// The previous response bundle is kept as the chain link, so the signed bundle follows
			// the same response as this one.
			var signedRequestBundle = new SignedRequestBundle (this.Id, signedRequest, this.PreviousResponseBundle);

			return signedRequestBundle;
		}
	}
}
