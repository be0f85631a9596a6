using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Alririo.Epics
{
    /// <summary>
    /// A shared epic run without outside input: <see cref="Connect"/> starts it, and its outputs
    /// go to the subscribers. Disposing disposes the epic as well.
    /// </summary>
    public sealed class PublishedEpic<TIn, TOut> : IConnectableObservable<TOut>, IDisposable
    {
        public PublishedEpic(SharedInputEpic<TIn, TOut> epic, string name = null)
        {
            this.epic = epic;
            this.Name = name;
            this.outputs = epic.Epic(Observable.Never<TIn>()).Publish();
        }

        public string Name { get; }

        public IDisposable Connect()
        {
            return this.outputs.Connect();
        }

        public IDisposable Subscribe(IObserver<TOut> observer)
        {
            return this.outputs.Subscribe(observer);
        }

        public void Dispose()
        {
            this.epic.Dispose();
        }

        public override string ToString() => $"PublishedEpic[{this.Name}]";

        private readonly SharedInputEpic<TIn, TOut> epic;
        private readonly IConnectableObservable<TOut> outputs;
    }
}
