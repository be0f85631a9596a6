using System;

namespace Alririo.Epics
{
    /// <summary>
    /// A processing stage: turns a sequence of inputs into a sequence of outputs.
    /// </summary>
    public delegate IObservable<TOut> Epic<in TIn, out TOut>(IObservable<TIn> input);
}
