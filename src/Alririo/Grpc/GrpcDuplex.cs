using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;

namespace Alririo.Grpc
{
  /// <summary>
  /// A duplex streaming call driven by observables.
  /// </summary>
  public class GrpcDuplex<TRequest, TResponse>
  {
    public GrpcDuplex(AsyncDuplexStreamingCall<TRequest, TResponse> call, CancellationToken cancellationToken)
    {
      this.call = call ?? throw new ArgumentNullException(nameof(call));
      this.cancellationToken = cancellationToken;
    }

    /// <summary>
    /// Writes the requests one after the other and closes the request stream when they end;
    /// yields the responses until the server ends its stream. Unsubscribing cancels the call.
    /// </summary>
    public IObservable<TResponse> Invoke(IObservable<TRequest> requests)
    {
      return Observable.Create<TResponse>(observer =>
      {
        var cancel = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        var writing = requests
          .Select(request => Observable.FromAsync(() => call.RequestStream.WriteAsync(request)))
          .Concat()
          .Concat(Observable.FromAsync(() => call.RequestStream.CompleteAsync()))
          .Subscribe(_ => { }, observer.OnError);

        Task.Run(async () =>
        {
          try
          {
            while (await call.ResponseStream.MoveNext(cancel.Token).ConfigureAwait(false))
            {
              observer.OnNext(call.ResponseStream.Current);
            }
            observer.OnCompleted();
          }
          catch (Exception e)
          {
            observer.OnError(e);
          }
        });

        return new CompositeDisposable(writing, Disposable.Create(() => { cancel.Cancel(); call.Dispose(); }), cancel);
      });
    }

    private readonly AsyncDuplexStreamingCall<TRequest, TResponse> call;
    private readonly CancellationToken cancellationToken;
  }
}
