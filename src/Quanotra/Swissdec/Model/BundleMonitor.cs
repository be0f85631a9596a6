/*
 * Relays bundle frames to subscribers through one shared subject. For each subscription, the
 * injected factory is handed this monitor and builds a producer that pushes frames into it. The
 * producer's own items are ignored; only its error or completion is forwarded, which ends the
 * stream for all observers.
 */
using Alririo;
using Alririo.Reactive;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Linq;



namespace Quanotra.Swissdec.Model
{
	public class BundleMonitor :
		IBundleMonitor,
		ISubject<IEnumerable<IBundle>>
	{
		public BundleMonitor
		(
			Func<IBundleMonitor, IObservable<IBundle>> bundleFactory,
			ITaskPoolCompletionMonitor taskPoolCompletionMonitor
		)
		{
			this.taskPoolCompletionMonitor = taskPoolCompletionMonitor;
			this.bundleFactory = bundleFactory;
		}


		public ITaskPoolCompletionMonitor TaskPoolCompletionMonitor
		{
			get { return this.taskPoolCompletionMonitor; }
		}


		public void OnNext(IBundle value)
		{
			OnNext(EnumerableEx.Return (value));
		}


		public void OnNext(IEnumerable<IBundle> value)
		{
			subject.OnNext(value);
		}


		public void OnError(Exception error)
		{
			subject.OnError(error);
		}


		public void OnCompleted()
		{
			subject.OnCompleted();
		}


		public IDisposable Subscribe(IObserver<IEnumerable<IBundle>> observer)
		{
			// C# evaluates arguments left to right, so the observer is attached before the
			// producer starts and sees frames pushed during subscription. Every subscription
			// starts another producer, and all of them feed the same subject.
			return new CompositeDisposable
			(
				subject.Subscribe
				(
					observer
				),
				bundleFactory (this).Subscribe
				(
					Actions.Nop,
					OnError,
					OnCompleted
				)
			);
		}


		private readonly ITaskPoolCompletionMonitor taskPoolCompletionMonitor;
		private readonly ISubject<IEnumerable<IBundle>> subject = new Subject<IEnumerable<IBundle>> ();
		private readonly Func<IBundleMonitor, IObservable<IBundle>> bundleFactory;
	}
}
