using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Alririo.Epics
{
    public static class EpicBuilder
    {
        /// <summary>
        /// An epic that hands each input to all <paramref name="epics"/> (subscribed to the input
        /// once) and merges their outputs.
        /// </summary>
        public static Epic<TIn, TOut> Merge<TIn, TOut>(params Epic<TIn, TOut>[] epics)
        {
            return input => Observable.Create<TOut>(observer =>
            {
                var shared = input.Publish();
                var outputs = epics.Select(epic => epic(shared)).Merge().Subscribe(observer);

                return new CompositeDisposable(outputs, shared.Connect());
            });
        }
    }
}
