namespace Alririo.Epics
{
    /// <summary>
    /// How <see cref="EpicMixins.BundleIO{TIn, TOut}"/> pairs the inputs with the outputs that
    /// were sent before.
    /// </summary>
    public interface IBundlerOptions<TIn, TOut>
    {
        /// <summary>
        /// The input answers the output.
        /// </summary>
        bool Match(TIn input, TOut output);

        /// <summary>
        /// The input is the last answer to the output, which then no longer waits for inputs.
        /// </summary>
        bool MatchCompletion(TIn input, TOut output);

        /// <summary>
        /// The input answers no output; it is bundled alone.
        /// </summary>
        bool IsInputEvent(TIn input);

        /// <summary>
        /// The output expects no answer.
        /// </summary>
        bool IsOutputEvent(TOut output);
    }
}
