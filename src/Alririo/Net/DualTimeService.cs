/*
 * Keeps a local clock and a remote clock built on top of it; until AdjustRemote is called, the
 * remote clock is the local one. AdjustRemote replaces the remote clock and publishes it.
 * FakeRemote rebuilds the remote clock from its current difference to the local clock and does not
 * publish it.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Alririo.Reactive;

namespace Alririo.Net
{
  /// <summary>
  /// A local clock and a remote clock kept as an offset to it.
  /// </summary>
  public class DualTimeService : IDualTimeService
  {
    public DualTimeService()
      : this(LocalTimeService.Default)
    {
    }

    public DualTimeService(ITimeService local)
    {
      Local = local ?? throw new ArgumentNullException(nameof(local));
      remote = local;
    }

    public ITimeService Local { get; }

    public ITimeService Remote => remote;

    public IObservable<ITimeService> Remotes => remotes.AsObservable();

    public void AdjustRemote(DateTimeOffset remoteTime)
    {
      // Locking on remotes makes sure that concurrent callers assign and publish the remote clock
      // in the same order.
      lock (remotes)
      {
        remote = new DelayedTimeService(Local, remoteTime);
        remotes.OnNext(remote);
      }
    }

    public void FakeRemote()
    {
      lock (remotes)
      {
        remote = new DelayedTimeService(Local, remote.Now - Local.Now);
      }
    }

    public override string ToString() => $"Local: {Local}, Remote: {Remote}";

    private volatile ITimeService remote;

    private readonly ReplaySubject<ITimeService> remotes = new ReplaySubject<ITimeService>(1);
  }
}
