using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Alririo.Diagnostics;

namespace Alririo.Epics
{
    public static class EpicMixins
    {
        public static Func<IObservable<TIn>, IObservable<TOut>> ToFunc<TIn, TOut>(this Epic<TIn, TOut> self)
        {
            return input => self(input);
        }

        /// <summary>
        /// Traces the inputs and the outputs of the epic under "name.I" and "name.O";
        /// <paramref name="detailedGreetings"/> also traces subscriptions and their disposal.
        /// </summary>
        public static Epic<TIn, TOut> TraceIO<TIn, TOut>(this Epic<TIn, TOut> self, string name, bool detailedGreetings = false)
        {
            return input => self(input.TraceO(name + ".I", detailedGreetings)).TraceO(name + ".O", detailedGreetings);
        }

        public static SharedInputEpic<TIn, TOut> ShareInput<TIn, TOut>(this Epic<TIn, TOut> self, string name = null)
        {
            return SharedInputEpic<TIn, TOut>.Create(self, name);
        }

        /// <summary>
        /// Closes a loop: the outputs of <paramref name="self"/> are the inputs of
        /// <paramref name="partner"/>, whose outputs go back (observed on
        /// <paramref name="scheduler"/>) into the shared input of self. The result runs the loop
        /// while it is listened to and gives the outputs of self; disposing it disposes self.
        /// </summary>
        public static SharedInputEpic<TIn, TOut> FeedbackLoop<TIn, TOut>(this SharedInputEpic<TIn, TOut> self, Epic<TOut, TIn> partner, IScheduler scheduler)
        {
            Epic<TIn, TOut> loop = input => Observable.Create<TOut>(observer =>
            {
                var outputs = self.Epic(input).Publish();
                var feedback = partner(outputs).ObserveOn(scheduler).Subscribe(self.Input.OnNext, observer.OnError);
                var subscription = outputs.Subscribe(observer);

                return new CompositeDisposable(subscription, feedback, outputs.Connect());
            });

            return new SharedInputEpic<TIn, TOut>(loop, self.Name, self);
        }

        /// <summary>
        /// Runs the shared epic without outside input once connected; see
        /// <see cref="PublishedEpic{TIn, TOut}"/>.
        /// </summary>
        public static PublishedEpic<TIn, TOut> Publish<TIn, TOut>(this SharedInputEpic<TIn, TOut> self, string name = null)
        {
            return new PublishedEpic<TIn, TOut>(self, name);
        }

        /// <summary>
        /// Puts <paramref name="input"/> before the epic and <paramref name="output"/> after it.
        /// </summary>
        public static Epic<TIn, TOut> EnhanceIO<TIn, TEpicIn, TEpicOut, TOut>(this Epic<TEpicIn, TEpicOut> self, Epic<TIn, TEpicIn> input, Epic<TEpicOut, TOut> output, string name = null)
        {
            return inputS => output(self(input(inputS)));
        }

        /// <summary>
        /// Puts <paramref name="input"/> before the epic.
        /// </summary>
        public static Epic<TIn, TOut> EnhanceInput<TIn, TEpicIn, TOut>(this Epic<TEpicIn, TOut> self, Epic<TIn, TEpicIn> input, string name = null)
        {
            return inputS => self(input(inputS));
        }

        /// <summary>
        /// Puts <paramref name="input"/> (of the same input type) before the epic.
        /// </summary>
        public static Epic<TIn, TOut> EnhanceInput<TIn, TOut>(this Epic<TIn, TOut> self, Func<IObservable<TIn>, IObservable<TIn>> input, string name = null)
        {
            return inputS => self(input(inputS));
        }

        /// <summary>
        /// Pairs the inputs with the outputs of <paramref name="handler"/> sent before: an output
        /// that is no event waits for inputs; each input goes, bundled with the oldest waiting
        /// output it matches, to the handler, and a completing match ends the wait of that output.
        /// An input event is bundled alone (default output); an input that matches nothing is
        /// dropped. The result is the outputs of the handler.
        /// </summary>
        public static IObservable<TOut> BundleIO<TIn, TOut>(this IObservable<TIn> input, Func<IObservable<Bundle<TIn, TOut>>, IObservable<TOut>> handler, IBundlerOptions<TIn, TOut> options)
        {
            return Observable.Create<TOut>(observer =>
            {
                var gate = new object();
                var waiting = new List<TOut>();
                var bundles = new Subject<Bundle<TIn, TOut>>();

                var outputs = handler(bundles).Subscribe
                (
                    output =>
                    {
                        if (!options.IsOutputEvent(output))
                        {
                            lock (gate)
                            {
                                waiting.Add(output);
                            }
                        }

                        observer.OnNext(output);
                    },
                    observer.OnError,
                    observer.OnCompleted
                );

                var inputs = input.Subscribe
                (
                    value =>
                    {
                        Bundle<TIn, TOut> bundle = null;

                        if (options.IsInputEvent(value))
                        {
                            bundle = new Bundle<TIn, TOut>(value, default(TOut));
                        }
                        else
                        {
                            lock (gate)
                            {
                                var index = waiting.FindIndex(output => options.Match(value, output));

                                if (index >= 0)
                                {
                                    bundle = new Bundle<TIn, TOut>(value, waiting[index]);

                                    if (options.MatchCompletion(value, waiting[index]))
                                    {
                                        waiting.RemoveAt(index);
                                    }
                                }
                            }
                        }

                        if (bundle != null)
                        {
                            bundles.OnNext(bundle);
                        }
                    },
                    bundles.OnError,
                    bundles.OnCompleted
                );

                return new CompositeDisposable(inputs, outputs, bundles);
            });
        }
    }
}
