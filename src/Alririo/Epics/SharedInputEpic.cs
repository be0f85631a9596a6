using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Alririo.Epics
{
    /// <summary>
    /// Runs one epic on one shared input: <see cref="Input"/> feeds it directly, and the inputs
    /// given to <see cref="Epic"/> are added to it. The epic runs once while anyone listens to
    /// <see cref="Epic"/>, and all listeners share its outputs.
    /// </summary>
    public sealed class SharedInputEpic<TIn, TOut> : IDisposable
    {
        public static SharedInputEpic<TIn, TOut> Create(Epic<TIn, TOut> epic, string name = null)
        {
            return new SharedInputEpic<TIn, TOut>(epic, name, Disposable.Empty);
        }

        public string Name { get; }

        public IObserver<TIn> Input => this.input;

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
        /// Completes the shared input and disposes what this epic owns.
        /// </summary>
        public void Dispose()
        {
            this.input.OnCompleted();
            this.owned.Dispose();
        }

        public override string ToString() => $"SharedInputEpic[{this.Name}]";

        /// <summary>
        /// <paramref name="owned"/> is disposed with this epic.
        /// </summary>
        internal SharedInputEpic(Epic<TIn, TOut> epic, string name, IDisposable owned)
        {
            this.Name = name;
            this.owned = owned;
            this.output = Observable.Defer(() => epic(this.input)).Publish().RefCount();
        }

        private readonly ISubject<TIn> input = Subject.Synchronize(new Subject<TIn>());
        private readonly IObservable<TOut> output;
        private readonly IDisposable owned;
    }
}
