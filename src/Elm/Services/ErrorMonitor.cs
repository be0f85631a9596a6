/*
 * Exceptions pushed through the observer methods reach subscribers and are also stored in a
 * concurrent queue by a subscription made in the constructor. ThrowOnError drains the queue and
 * rethrows what it held. It passes null when the queue is empty, the exception itself when there
 * is one, and an AggregateException when there are several. Clear and Remove drain the queue too,
 * and Remove puts back every exception except the target.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Alririo;
using Alririo.Collections;
using Alririo.Collections.Generic;
using Alririo.Reactive.Linq;

namespace Elm.Services
{
	/// <summary>
	/// Implementation of <see cref="IErrorMonitor"/>.
	/// </summary>
	public class ErrorMonitor : IErrorMonitor
	{
		/// <summary>
		/// Singleton instance of <see cref="ErrorMonitor"/>.
		/// </summary>
		public static readonly IErrorMonitor Instance = new ErrorMonitor();

		public ErrorMonitor()
		{
			this.disposable = this.errorSubject.Trace(nameof(ErrorMonitor), x => $"{x.GetType().Name}: {x.Message}").Subscribe(e => this.exceptions.Enqueue(e));
		}

		public void ThrowOnError()
		{
			// The queue is emptied first, so a second call right after finds nothing.
			this.Fold().Rethrow();
		}

		/// <summary>
		/// This is a lazy iterator: calling Clear without enumerating the result removes nothing
		/// from the queue.
		/// </summary>
		public IEnumerable<Exception> Clear()
		{
			while (this.exceptions.TryDequeue(out var exception))
			{
				yield return exception;
			}
		}

		public bool Remove(Exception e)
		{
			var found = false;

			// Filter all already queued errors by re-enqueuing the non-target
			// exceptions. Since the target exception is eaten we find out whether
			// it was already queued by means of testing the return value!

			this.Clear()
				.ToArray()
				.ForEach
				(
					ex =>
					{
						// Exceptions are compared by reference, and every queued occurrence of the
						// target is dropped.
						if (ex == e)
                        {
							found = true;
                        }
						else
                        {
							this.exceptions.Enqueue(ex);
						}
					}
				);

			return found;
		}

		#region IObserver<Exception> Members

		public void OnCompleted()
		{
			this.errorSubject.OnCompleted();
		}

		public void OnError(Exception error)
		{
			// Ends the subject with an error, so no later OnNext reaches the queue or the
			// subscribers.
			this.errorSubject.OnError(error);
		}

		public void OnNext(Exception value)
		{
			this.errorSubject.OnNext(value);
		}

		#endregion

		#region IObservable<Exception> Members

		public IDisposable Subscribe(IObserver<Exception> observer)
		{
			return this.errorSubject.Subscribe(observer);
		}

		#endregion

		#region Object Members

		public override string ToString()
		{
			return nameof(ErrorMonitor);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// The queuing subscription ends before the subject is disposed.
			this.disposable.Dispose();
			this.errorSubject.Dispose();
		}

		#endregion

		#region Private Members

		private Exception Fold()
		{
			var exceptions = this.Clear().ToArray();

			if (exceptions.Length == 0)
			{
				return null;
			}

			if (exceptions.Length == 1)
			{
				return exceptions[0];
			}

			return new AggregateException(exceptions);
		}
		#endregion

		private readonly IDisposable disposable;
		private readonly Subject<Exception> errorSubject = new Subject<Exception>();
		/// <summary>
		/// A concurrent queue lets exceptions be enqueued and drained from different threads.
		/// </summary>
		private readonly ConcurrentQueue<Exception> exceptions = new ConcurrentQueue<Exception>();
	}
}
