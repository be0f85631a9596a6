/*
 * Pairs each value with one waiting observer. Values wait in a queue and observers wait in a
 * linked list, both guarded by gate. An observer receives at most one value and is then completed.
 * The values and observers are matched under the lock, but the observer is called after the lock
 * is released. After termination, values still in the queue go to new subscribers until the queue
 * is empty; after that, subscribers get the stored terminal notification.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace Alririo.Reactive.Subjects
{
    /// <summary>
    /// Hands every value to exactly one observer instead of broadcasting it: the observer that has
    /// waited longest gets the value and is completed at once. A value that finds no waiting
    /// observer is kept until one subscribes. Values put back by the receiver thus pass from one
    /// subscriber to the next, one at a time.
    /// </summary>
    public sealed class DistributionSubject<T> : ISubject<T>, IDisposable
    {
        public void OnNext(T value)
        {
            IObserver<T> observer;

            lock (this.gate)
            {
                // Once the subject has terminated, new values are dropped rather than queued.
                if (this.terminated || this.waiting.Count == 0)
                {
                    if (!this.terminated)
                    {
                        this.values.Enqueue(value);
                    }

                    return;
                }

                observer = this.waiting.First.Value;
                this.waiting.RemoveFirst();
            }

            // The observer is called outside gate, so its code does not hold up OnNext or
            // Subscribe on other threads.
            observer.OnNext(value);
            observer.OnCompleted();
        }

        public void OnError(Exception error)
        {
            foreach (var observer in this.Terminate(error))
            {
                observer.OnError(error);
            }
        }

        public void OnCompleted()
        {
            foreach (var observer in this.Terminate(null))
            {
                observer.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            T value;

            lock (this.gate)
            {
                if (this.values.Count == 0 && !this.terminated)
                {
                    var node = this.waiting.AddLast(observer);

                    return Disposable.Create(() =>
                    {
                        lock (this.gate)
                        {
                            // OnNext and Terminate detach the node, which sets List to null, so
                            // disposing after delivery does nothing.
                            if (node.List != null)
                            {
                                this.waiting.Remove(node);
                            }
                        }
                    });
                }

                // The subject has terminated and the queue is empty, so the new subscriber gets
                // the stored error or completion.
                if (this.values.Count == 0)
                {
                    if (this.error != null)
                    {
                        observer.OnError(this.error);
                    }
                    else
                    {
                        observer.OnCompleted();
                    }

                    return Disposable.Empty;
                }

                // A queued value is delivered at once. The observer is then completed, so there is
                // nothing left to unsubscribe.
                value = this.values.Dequeue();
            }

            observer.OnNext(value);
            observer.OnCompleted();

            return Disposable.Empty;
        }

        /// <summary>
        /// Completes the waiting observers and drops the values kept.
        /// </summary>
        public void Dispose()
        {
            // Completes the waiting observers first; clearing the queue afterwards means later
            // subscribers get the completion straight away.
            this.OnCompleted();

            lock (this.gate)
            {
                this.values.Clear();
            }
        }

        private IEnumerable<IObserver<T>> Terminate(Exception error)
        {
            lock (this.gate)
            {
                // Only the first OnError, OnCompleted or Dispose decides the terminal state; later
                // calls notify nobody.
                if (this.terminated)
                {
                    return new IObserver<T>[0];
                }

                this.terminated = true;
                this.error = error;

                // The observers are copied so they can be notified after the lock is released.
                var observers = new List<IObserver<T>>(this.waiting);
                this.waiting.Clear();

                return observers;
            }
        }

        private readonly object gate = new object();
        private readonly Queue<T> values = new Queue<T>();
        private readonly LinkedList<IObserver<T>> waiting = new LinkedList<IObserver<T>>();
        private bool terminated;
        private Exception error;
    }
}
