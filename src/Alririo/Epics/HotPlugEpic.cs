using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Alririo.Epics
{
    /// <summary>
    /// A hub that epics can be plugged into and unplugged from while it runs. Every input given
    /// to <see cref="Epic"/> reaches all plugged epics; the outputs of all plugged epics come out
    /// of <see cref="Epic"/> and of the hub itself. A plugged epic that ends or fails is unplugged;
    /// the hub goes on.
    /// </summary>
    public sealed class HotPlugEpic<TIn, TOut> : IObservable<TOut>, IDisposable
    {
        public Epic<TIn, TOut> Epic
        {
            get
            {
                return input => Observable.Create<TOut>(observer => new CompositeDisposable
                (
                    this.output.Subscribe(observer),
                    input.Subscribe(this.input.OnNext, observer.OnError)
                ));
            }
        }

        /// <summary>
        /// Disposing the result unplugs the epic.
        /// </summary>
        public IDisposable Plug(Epic<TIn, TOut> epic)
        {
            var plug = new SingleAssignmentDisposable();

            lock (this.plugs)
            {
                this.plugs.Add(plug);
            }

            var unplug = Disposable.Create(() =>
            {
                lock (this.plugs)
                {
                    this.plugs.Remove(plug);
                }

                plug.Dispose();
            });

            plug.Disposable = epic(this.input).Subscribe
            (
                this.output.OnNext,
                _ => unplug.Dispose(),
                () => unplug.Dispose()
            );

            return unplug;
        }

        public IDisposable Subscribe(IObserver<TOut> observer)
        {
            return this.output.Subscribe(observer);
        }

        /// <summary>
        /// Unplugs every epic and completes the outputs.
        /// </summary>
        public void Dispose()
        {
            SingleAssignmentDisposable[] plugs;

            lock (this.plugs)
            {
                plugs = this.plugs.ToArray();
                this.plugs.Clear();
            }

            foreach (var plug in plugs)
            {
                plug.Dispose();
            }

            this.input.OnCompleted();
            this.output.OnCompleted();
        }

        private readonly ISubject<TIn> input = Subject.Synchronize(new Subject<TIn>());
        private readonly ISubject<TOut> output = Subject.Synchronize(new Subject<TOut>());
        private readonly List<SingleAssignmentDisposable> plugs = new List<SingleAssignmentDisposable>();
    }
}
