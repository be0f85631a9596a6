/*
 * Holds a received service response together with its request and earlier bundles, and decides
 * what follows it: finishing pending receiver work and scheduling the next requests. Create loads
 * both documents; a failed load gives a bundle without request or response, which is returned if
 * the manifest already records a fault and otherwise wrapped in a BundleException. CompleteBundle
 * flushes polling for the specific receiver and then either returns itself or, depending on that
 * receiver's step, releases completion or integrates the result. Completion release can race a
 * polling-delay timer. ScheduleNextRequests waits for the polling state's schedule and then builds
 * one request bundle per next request factory. Changes come back as new ResponseBundle instances
 * from SetManifestData or With instead of altering this one.
 */
using Alririo;
using Alririo.Reactive.Linq;
using JetBrains.Annotations;
using Quanotra;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using static Alririo.Linq.AlririoCore_LinqExtensions;

namespace Quanotra.Swissdec.Model
{
  public class ResponseBundle : Bundle, IResponseBundle
  {
    /// <summary>
    /// Cancellation passes through unchanged; only other load failures take the fallback path
    /// below.
    /// </summary>
    internal static ResponseBundle Create(IDocument responseDocument, IDocument requestDocument, IResponseBundle previousBundle, bool loaded, CancellationToken cancellationToken)
    {
      var bundleId       = requestDocument.Id.BundleId;
      var manifestData   = requestDocument.Case.Manifest.Data;
      try
      {
        var request  = LoadDocument<ServiceRequest>(requestDocument, cancellationToken);
        var response = LoadDocument<ServiceResponse>(responseDocument, cancellationToken);
        // A freshly created bundle has no polling state, so ScheduleNextRequests treats it as
        // Immediate.
        return new ResponseBundle(bundleId, manifestData, request, response, previousBundle, null, loaded);
      }
      catch (Exception exception) when (!(exception is OperationCanceledException))
      {
        var bundle = new ResponseBundle(bundleId, manifestData, previousBundle, loaded);
        if (manifestData.Fault == null)
        {
          throw new BundleException(bundle, exception);
        }
        else
        {
          return bundle;
        }
      }
    }

    /// <summary>
    /// pollingState may be null here; ScheduleNextRequests and ReleaseCompletion both handle that
    /// case.
    /// </summary>
    internal ResponseBundle(BundleId bundleId, ICaseManifestData manifestData, ServiceRequest request, ServiceResponse response, IResponseBundle previousBundle, PollingState pollingState, bool loaded)
      : base(bundleId, manifestData, request, previousBundle, loaded)
    {
      this.pollingState = pollingState;
      this.Response     = response;
    }

    private ResponseBundle(BundleId bundleId, ICaseManifestData manifestData, IResponseBundle previousBundle, bool loaded)
      : base(bundleId, manifestData, previousBundle, loaded)
    {
    }

    /// <summary>
    /// Used by SetManifestData: keeps the template's Response and passes the template and the new
    /// manifest data to the base copy constructor.
    /// </summary>
    private ResponseBundle(ResponseBundle template, ICaseManifestData manifestData)
      : base(template, manifestData)
    {
      this.Response = template.Response;
    }

    private readonly PollingState pollingState;

    public ServiceResponse Response { get; }

    /// <summary>
    /// For an initial request kind this bundle's own response is the initial one; otherwise the
    /// earlier chain supplies it.
    /// </summary>
    public override ServiceResponse InitialResponse
      => this.RequestKind.IsInitial() ? this.Response : base.InitialResponse;

    /// <summary>
    /// This response comes first, ahead of the messages supplied by the base.
    /// </summary>
    public override IEnumerable<Message> Messages
      => base.Messages.StartWith(this.Response);

    /// <summary>
    /// Ordered newest first: this bundle, then the earlier response bundles.
    /// </summary>
    public IEnumerable<IResponseBundle> SelfAndPreviousResponseBundles
      => this.PreviousResponseBundles.StartWith(this);

    public override ReceiverStepKind GetReceiverStepKind([CanBeNull] ReceiverId referenceId)
    {
      // A null argument stands for the receiver that this bundle's request targets specifically.
      referenceId = referenceId ?? this.SpecificReceiverReferenceId;

      var step = base.GetReceiverStepKind(referenceId);

      // While the messages give no step yet, or a step that waits for the end of a completion
      // release or result integration (which SetCompleted records in the manifest, not in a
      // message), the manifest's stored step for that receiver is the better answer.
      if (step == ReceiverStepKind.Undefined || step.IsWaiting())
      {
        return this.ManifestData.GetReceiverManifest(referenceId).StepKind;
      }

      return step;
    }

    /// <summary>
    /// A canceled bundle never needs completion. Otherwise it does while its specific receiver
    /// waits, or while at least one next request factory is not terminal.
    /// </summary>
    public override bool ToBeCompleted(IEnumerable<ReceiverTransmissionStep> currentSteps)
      => !this.IsCanceled
      && (this.IsWaiting() || this.GetNextRequestFactories(currentSteps).Where(factory => !factory.IsTerminalFactory).Count() > 0);

    /// <summary>
    /// Synchronous failures are turned into an error observable, so callers only ever see errors
    /// through the returned sequence.
    /// </summary>
    public override IObservable<IResponseBundle> CompleteBundle(IElmServices services, IBundleMonitor monitor, IEnumerable<ReceiverTransmissionStep> currentSteps)
    {
      try
      {
        this.Monitor(monitor);

        var caseReceiverId = this.GetSpecificCaseReceiverReferenceId();
        // Polling for this case receiver is flushed with the response's state kind, whether or not
        // a result is waiting.
        services.PollingService.Flush(caseReceiverId, this.Response.StateKind);

        if (caseReceiverId.ReceiverId == null) // no result waiting
        {
          return Observable.Return(this);
        }
        else
        {
          return CompleteGetResult(services, monitor, caseReceiverId);
        }
      }
      catch (Exception e)
      {
        // The cast relies on IObservable being covariant, so a ResponseBundle stream can be used
        // where IResponseBundle is expected.
        return (IObservable<IResponseBundle>) Observable.Throw<ResponseBundle>(e);
      }
    }

    /// <summary>
    /// ICaseManifestData is an interface, so == compares references. Passing the same manifest data
    /// returns this bundle without making a copy.
    /// </summary>
    public override IBundle SetManifestData(ICaseManifestData manifestData)
      => manifestData == this.ManifestData ? this : new ResponseBundle(this, manifestData);

    /// <summary>
    /// Checks the response against the newest-first request/response pairs of this bundle and
    /// earlier ones, and returns this bundle for chaining.
    /// </summary>
    public IResponseBundle Verify()
    {
      this.Response.Verify(this.SelfAndPreviousServiceBundles);
      return this;
    }

    /// <summary>
    /// When transmission is complete, an empty set is returned at once. Otherwise the next request
    /// factories are read only after the polling schedule fires, so they reflect currentSteps at
    /// that moment.
    /// </summary>
    public IObservable<IEnumerable<IRequestBundle>> ScheduleNextRequests(IEnumerable<ReceiverTransmissionStep> currentSteps, IScheduler scheduler)
    {
      try
      {
        if (this.IsTransmissionCompleted())
        {
          return Observable.Return(Enumerable.Empty<IRequestBundle>());
        }
        else
        {
          // A missing polling state means the next requests go out immediately.
          var pollingState = this.pollingState ?? PollingState.Immediate;

          return pollingState.Schedule(scheduler).Select(_ => this
            .GetNextRequestFactories(currentSteps)
            .Select(factory => RequestBundle.Create(this.CaseId, this.ManifestData, this, factory))
            .ToArray());
        }
      }
      catch (Exception e)
      {
        return Observable.Throw<IEnumerable<IRequestBundle>>(e);
      }
    }

    /// <summary>
    /// The new bundle shares this bundle's request and response, but links this bundle as its
    /// previous one. Each call therefore lengthens the chain.
    /// </summary>
    private ResponseBundle With(PollingState pollingState)
      => new ResponseBundle(this.Id, this.ManifestData, this.Request, this.Response, this, pollingState, this.IsLoaded);

    /// <summary>
    /// Pairs each bundle's request and response, newest first, in the form Response.Verify and
    /// NextRequestFactories take.
    /// </summary>
    private IEnumerable<ServiceBundle> SelfAndPreviousServiceBundles
      => this.SelfAndPreviousResponseBundles.Select(step => new ServiceBundle(step.Request, step.Response));

    // Read under the lock that BundleMixins takes while it clears and refills the shared steps.
    private IEnumerable<ServiceRequestFactory> GetNextRequestFactories(IEnumerable<ReceiverTransmissionStep> currentSteps)
    {
      // ToArraySlim materialises the factories inside the lock. A lazy sequence would otherwise
      // read currentSteps after the lock is released.
      lock (currentSteps) return this.Response.NextRequestFactories(this.SelfAndPreviousServiceBundles, currentSteps).ToArraySlim();
    }

    private bool IsWaiting([CanBeNull] ReceiverId referenceId = null)
    {
      referenceId = referenceId ?? this.SpecificReceiverReferenceId;
      // Without a receiver there is nothing to wait for, so the answer is false.
      return referenceId == null ? false : this.GetReceiverStepKind(referenceId).IsWaiting();
    }

    /// <summary>
    /// Order matters here. A pending completion release returns before the completion service is
    /// told the session completed. Result integration and the plain return both happen only after
    /// that notification.
    /// </summary>
    private IObservable<ResponseBundle> CompleteGetResult(IElmServices services, IBundleMonitor monitor, CaseReceiverId caseReceiverId)
    {
      var step = this.GetReceiverStepKind(caseReceiverId.ReceiverId);
      if (step.IsWaitingForCompletionRelease())
      {
        return this.ReleaseCompletion(caseReceiverId, step, services, monitor);
      }

      services.CompletionService.NotifySessionCompleted(this.SpecificCompletionLoginInfo);
      if (step.IsWaitingForResultIntegration())
      {
        return this.IntegrateResult(caseReceiverId, step, services, monitor);
      }

      return Observable.Return(this);
    }

    private IObservable<ResponseBundle> ReleaseCompletion(CaseReceiverId caseReceiverId, ReceiverStepKind step, IElmServices services, IBundleMonitor monitor)
    {
      // The remote time service comes from the service set of this bundle's configuration.
      var timeService = services.GetPivService(this.ConfigurationId).RemoteTimeService;

      var observable = ReleaseCompletion(caseReceiverId, step, services, monitor, timeService);

      // Whichever fires first wins: release finishing, or the polling delay of the polling
      // strategy running out, which then updates and checks the polling state instead. A state
      // without a strategy (Immediate, after a state that is not polled) has nothing to update.
      if (this.pollingState?.Strategy != null && this.pollingState.Delay is TimeSpan delay)
      {
        // Amb subscribes to both sources, keeps whichever emits first, and disposes the other.
        return Observable.Amb(
          observable,
          Observable.Timer(delay).SelectMany(_ => this.DelayAndCheckPollingState(services, monitor, delay)));
      }
      else
      {
        return observable;
      }
    }

    /// <summary>
    /// Without a completion session this bundle is emitted at once. With a session, the Unit
    /// appended after Idle gives at least one emission once Idle completes.
    /// </summary>
    private IObservable<ResponseBundle> ReleaseCompletion(CaseReceiverId caseReceiverId, ReceiverStepKind step, IElmServices services, IBundleMonitor monitor, ITimeService timeService)
    {
      var completionSession = services.CompletionService.AddSession(this.SpecificCompletionLoginInfo, timeService);

      var observable = completionSession == null
        ? Observable.Return(this)
        : completionSession.Idle.ToVoid().Concat(Observable.Return(Unit.Default)).Select(_ => this);

      // Only a manual completion release changes the manifest; any other release step just waits
      // as set up above.
      if (step.IsWaitingForManualCompletionRelease())
      {
        if (completionSession == null)
        {
          // With no session left, a timeout error is stored for every receiver of this bundle, and
          // the bundle is rebuilt from the stored manifest.
          var updateManifest = services.StoreService.PersistReceiversError(this.CaseId, this.GetReceiverReferenceIds(), new TimeoutException("Completion Release Session has expired"), null)
            .Select(storeCase => this.SetManifestData(storeCase.Manifest.Data) as ResponseBundle);
          // LastAsync keeps only the final stored state; the rebuilt bundle is then attached to
          // the monitor.
          observable = observable.SelectMany(r => updateManifest.LastAsync().Do(newResponse => newResponse.Monitor(monitor)));
        }
        else
        {
          var updateManifest = services.StoreService.SetCompleted(caseReceiverId)
            .Select((manifest => this.SetManifestData(manifest.Data) as ResponseBundle));
          // Active's values become nulls that only mark its progress. After Active completes,
          // SetCompleted's manifest becomes the last value, and LastAsync delivers it.
          observable = observable.SelectMany(r => completionSession.Active.Select(s => (ResponseBundle) null)
            .Concat(updateManifest)
            .LastAsync()
            .Do(newResponse => newResponse.Monitor(monitor)));
        }
      }

      return observable;
    }

    /// <summary>
    /// Starts integration through the store. Each manifest it yields becomes a new bundle attached
    /// to the monitor.
    /// </summary>
    private IObservable<ResponseBundle> IntegrateResult(CaseReceiverId caseReceiverId, ReceiverStepKind step, IElmServices services, IBundleMonitor monitor)
    {
      return services.ResultIntegrationService
        .BeginIntegrate(services.StoreService, caseReceiverId)
        .Select(manifest => this.SetManifestData(manifest.Data) as ResponseBundle)
        .Do(responseBundle => responseBundle.Monitor(monitor));
    }

    /// <summary>
    /// Advances the polling state by the elapsed delay, then checks it on a new bundle that carries
    /// that state.
    /// </summary>
    private IObservable<ResponseBundle> DelayAndCheckPollingState(IElmServices services, IBundleMonitor monitor, TimeSpan? delay)
    {
      var pollingState = this.pollingState.Update(delay.Value);
      return this.With(pollingState).CheckPollingState(services, monitor);
    }

    private IObservable<ResponseBundle> CheckPollingState(IElmServices services, IBundleMonitor monitor)
    {
      // A polling state without an exception leaves this bundle as it is.
      if (this.pollingState.Exception == null)
      {
        return Observable.Return(this);
      }
      else
      {
        if (this.pollingState.Exception is PollingException)
        {
          // A PollingException is stored as a receiver error, and each receiver manifest also
          // records the polling state kind.
          return this.PersistPollingExceptionAsError(
            this.pollingState.Exception as PollingException,
            services.StoreService, monitor,
            receiverManifest => receiverManifest.SetPollingStateKind(this.pollingState.Kind));
        }

        // Any other exception goes to PersistAsFaultAndRethrowAsBundleException.
        return this.PersistAsFaultAndRethrowAsBundleException<ResponseBundle>(this.pollingState.Exception, services.StoreService, monitor);
      }
    }

    private IObservable<ResponseBundle> PersistPollingExceptionAsError(PollingException e, IStoreService storeService, IBundleMonitor monitor, Func<IReceiverManifestData, IReceiverManifestData> additionalChanges)
    {
      // Only receivers whose state kind is pollable get the error. additionalChanges is passed to
      // the store along with them.
      var observable = storeService
        .PersistReceiversError(this.CaseId, this.GetReceiverStates().Where(state => state.StateKind.IsPollable()).Select(state => state.ReferenceId).ToArray(), e, additionalChanges)
        .SelectMany(storeCase =>
        {
          var r = this.SetManifestData(storeCase.Manifest.Data) as ResponseBundle;
          r.Monitor(monitor);
          return Observable.Return(r);
        });

      return observable;
    }
  }
}
