/*
 * Adapts four caller-supplied functions to IBundlerOptions, so BundleIO can be configured with
 * lambdas. Each interface method calls its stored function with the same arguments and returns its
 * result.
 */
using System;

namespace Alririo.Epics
{
    /// <summary>
    /// <see cref="IBundlerOptions{TIn, TOut}"/> made of functions.
    /// </summary>
    public sealed class BundlerOptions<TIn, TOut> : IBundlerOptions<TIn, TOut>
    {
        /// <summary>
        /// None of the four functions is checked for null here. A null one fails only when its
        /// method is first called, with a NullReferenceException.
        /// </summary>
        public BundlerOptions(Func<TIn, TOut, bool> match, Func<TIn, TOut, bool> matchCompletion, Func<TIn, bool> isInputEvent, Func<TOut, bool> isOutputEvent)
        {
            this.match = match;
            this.matchCompletion = matchCompletion;
            this.isInputEvent = isInputEvent;
            this.isOutputEvent = isOutputEvent;
        }

        public bool Match(TIn input, TOut output) => this.match(input, output);

        public bool MatchCompletion(TIn input, TOut output) => this.matchCompletion(input, output);

        public bool IsInputEvent(TIn input) => this.isInputEvent(input);

        public bool IsOutputEvent(TOut output) => this.isOutputEvent(output);

        private readonly Func<TIn, TOut, bool> match;
        private readonly Func<TIn, TOut, bool> matchCompletion;
        private readonly Func<TIn, bool> isInputEvent;
        private readonly Func<TOut, bool> isOutputEvent;
    }
}
