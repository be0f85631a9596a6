/*
 * Saves a signed EIV request into the store and turns the stored result into an EivBundle.
 * SaveAsync runs SaveBundleAndUpdateManifest inside the store's modify call. That method writes
 * the request, marks every receiver of the initial send request Completed, and reads the stored
 * bundle back. ToResponseBundle wraps it with the previous bundle and marks it not loaded.
 */
using Quanotra;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System.Reactive.Linq;
using System.Linq;
using System.Threading;
using System;

namespace Quanotra.Swissdec.Model
{
  public partial class SignedEivBundle : SignedRequestBundle
  {
    public SignedEivBundle(BundleId bundleId, SignedRequest signedRequest, IResponseBundle previousBundle)
      : base(bundleId, signedRequest, previousBundle)
    {
    }

    public IObservable<IResponseBundle> SaveAsync(IStoreService storeService)
    {
      return storeService.ModifyAsync((store, ct) => this.SaveBundleAndUpdateManifest(store, ct), bundle => bundle.Store)
                         .Select(msg => this.ToResponseBundle(msg));
    }

    private IResponseBundle ToResponseBundle(IStoreBundle storeBundle)
    {
      var bundleId       = storeBundle.Id;
      var manifestData   = storeBundle.Case.Manifest.Data;
      var request        = this.SignedRequest.Message;
      return new EivBundle(bundleId, manifestData, request, this.PreviousBundle, false);
    }

    private IStoreBundle SaveBundleAndUpdateManifest(IStore store, CancellationToken cancellationToken)
    {
      var storeCase = SaveBundle(store, cancellationToken);
      storeCase = this.UpdateManifest(storeCase.Manifest);
      // The bundle is looked up in the case returned by the manifest update, so the updated
      // manifest data is what ToResponseBundle reads.
      return storeCase.GetBundle(this.BundleId);
    }

    private IStoreCase UpdateManifest(ICaseManifest manifest)
    {
      try
      {
        // Every receiver of the initial send request is done once the export file is generated
        // (the Completed step, EivFileGenerated in the export revision).
        var receiverManifests = this.InitialRequest
          .Select(receiverInstance => receiverInstance.ReferenceId)
          .Select(receiverId => manifest.GetReceiverManifest(receiverId).SetStepKind(ReceiverStepKind.Completed));

        var updatedManifest = manifest.SetReceiverManifests(receiverManifests);

        return updatedManifest.Case;
      }
      catch
      {
        // If the receiver update fails, the manifest's location is deleted and the original
        // exception is rethrown.
        manifest.Id.Location.Delete();
        throw;
      }
    }
  }
}
