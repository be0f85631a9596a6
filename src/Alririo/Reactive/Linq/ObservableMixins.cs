using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;

namespace Alririo.Reactive.Linq
{
    public static class ObservableMixins
    {
        /// <summary>
        /// Drops the values and keeps only the end (completion or error) of the sequence.
        /// </summary>
        public static IObservable<T> Mute<T>(this IObservable<T> source)
        {
            return source.IgnoreElements();
        }

        /// <summary>
        /// Calls <paramref name="onError"/> when the sequence fails; the error still passes on.
        /// </summary>
        public static IObservable<T> OnError<T>(this IObservable<T> source, Action onError)
        {
            return source.Do(_ => { }, _ => onError(), () => { });
        }

        /// <summary>
        /// Calls <paramref name="onCompleted"/> when the sequence completes; the completion still
        /// passes on.
        /// </summary>
        public static IObservable<T> OnCompleted<T>(this IObservable<T> source, Action onCompleted)
        {
            return source.Do(_ => { }, _ => { }, onCompleted);
        }

        /// <summary>
        /// Passes the values on up to and including the first that satisfies
        /// <paramref name="predicate"/>, then completes.
        /// </summary>
        public static IObservable<T> CompleteWhen<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Observable.Create<T>(observer => source.Subscribe
            (
                value =>
                {
                    bool last;

                    try
                    {
                        last = predicate(value);
                    }
                    catch (Exception e)
                    {
                        observer.OnError(e);
                        return;
                    }

                    observer.OnNext(value);

                    if (last)
                    {
                        observer.OnCompleted();
                    }
                },
                observer.OnError,
                observer.OnCompleted
            ));
        }

        /// <summary>
        /// Like <see cref="CompleteWhen{T}"/>, ending after the first value that satisfies any of
        /// the predicates.
        /// </summary>
        public static IObservable<T> CompleteWhenAny<T>(this IObservable<T> source, params Func<T, bool>[] predicates)
        {
            return source.CompleteWhen(value => predicates.Any(predicate => predicate(value)));
        }

        /// <summary>
        /// The values of <paramref name="source"/>; subscribing also subscribes
        /// <paramref name="other"/> (first), whose values are dropped and whose error ends the result.
        /// The result completes when both have completed.
        /// </summary>
        public static IObservable<T> BindSubscription<T, TOther>(this IObservable<T> source, IObservable<TOther> other)
        {
            return Observable.Merge(other.IgnoreElements().Select(_ => default(T)), source);
        }

        /// <summary>
        /// Like <see cref="BindSubscription{T, TOther}"/>, but <paramref name="source"/> is
        /// subscribed before <paramref name="other"/>, so what other causes is not missed.
        /// </summary>
        public static IObservable<T> BindSubscriptionBefore<T, TOther>(this IObservable<T> source, IObservable<TOther> other)
        {
            return Observable.Merge(source, other.IgnoreElements().Select(_ => default(T)));
        }

        /// <summary>
        /// Binds the lifetimes of both sequences: the values of <paramref name="source"/>, ending
        /// when the last of the two has completed (or at the first error). With
        /// <paramref name="waitUntilLive"/>, <paramref name="other"/> is only subscribed once
        /// source has produced its first value; otherwise both are subscribed at once.
        /// </summary>
        public static IObservable<T> BindLifetimesWaitLast<T, TOther>(this IObservable<T> source, IObservable<TOther> other, bool waitUntilLive = true)
        {
            if (!waitUntilLive)
            {
                return source.BindSubscriptionBefore(other);
            }

            return source.Publish
            (
                shared => Observable.Merge
                (
                    shared,
                    shared.Take(1).SelectMany(_ => other.IgnoreElements().Select(__ => default(T)))
                )
            );
        }

        /// <summary>
        /// Drops the null values (for a value type: the default value, such as an empty key/value
        /// pair).
        /// </summary>
        public static IObservable<T> NonNull<T>(this IObservable<T> source)
        {
            return source.Where(value => !EqualityComparer<T>.Default.Equals(value, default(T)));
        }

        /// <summary>
        /// The elements of each frame, one by one.
        /// </summary>
        public static IObservable<T> Flatten<T>(this IObservable<IEnumerable<T>> source)
        {
            return source.SelectMany(frame => frame);
        }

        /// <summary>
        /// The values of all inner sequences, merged.
        /// </summary>
        public static IObservable<T> Flatten<T>(this IObservable<IObservable<T>> source)
        {
            return source.Merge();
        }

        /// <summary>
        /// The values of each dictionary snapshot, keeping those that satisfy
        /// <paramref name="predicate"/> (all when it is null).
        /// </summary>
        public static IObservable<IEnumerable<TValue>> ToFrames<TKey, TValue>(this IObservable<ImmutableDictionary<TKey, TValue>> source, Func<TValue, bool> predicate = null)
        {
            return source.Select(frame => predicate == null ? frame.Values : frame.Values.Where(predicate));
        }

        /// <summary>
        /// Collects the elements of all frames into one dictionary, emitted after each frame. An
        /// element with a new key is added; one with a known key replaces the previous element
        /// only when <paramref name="replace"/>(previous, current) is true.
        /// </summary>
        public static IObservable<ImmutableDictionary<TKey, T>> ToImmutableDictionary<T, TKey>(this IObservable<IEnumerable<T>> source, Func<T, TKey> keySelector, Func<T, T, bool> replace, IEqualityComparer<TKey> keyComparer = null)
        {
            return source.Scan
            (
                ImmutableDictionary.Create<TKey, T>(keyComparer),
                (dictionary, frame) =>
                {
                    foreach (var current in frame)
                    {
                        var key = keySelector(current);

                        if (!dictionary.TryGetValue(key, out var previous) || replace(previous, current))
                        {
                            dictionary = dictionary.SetItem(key, current);
                        }
                    }

                    return dictionary;
                }
            );
        }

        /// <summary>
        /// Waits for all images, then saves image i (1-based) of n to pathFactory(i, n) with the
        /// encoder and disposes it; emits the paths in order. The images are disposed in any case.
        /// </summary>
        public static IObservable<string> SaveAndDispose<TImage>(this IObservable<TImage> source, Func<int, int, string> pathFactory, IImageEncoder imageFormat)
            where TImage : Image
        {
            return source
                .ToList()
                .SelectMany(images => Observable.Create<string>(observer =>
                {
                    try
                    {
                        for (var i = 0; i < images.Count; i++)
                        {
                            var path = pathFactory(i + 1, images.Count);

                            images[i].Save(path, imageFormat);
                            observer.OnNext(path);
                        }

                        observer.OnCompleted();
                    }
                    catch (Exception e)
                    {
                        observer.OnError(e);
                    }
                    finally
                    {
                        foreach (var image in images)
                        {
                            image.Dispose();
                        }
                    }

                    return Disposable.Empty;
                }));
        }
    }
}
