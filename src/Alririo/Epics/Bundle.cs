namespace Alririo.Epics
{
    /// <summary>
    /// An input matched with the output it answers (see <see cref="IBundlerOptions{TIn, TOut}"/>);
    /// an input event has no output (default).
    /// </summary>
    public sealed class Bundle<TIn, TOut>
    {
        public Bundle(TIn input, TOut output)
        {
            this.Input = input;
            this.Output = output;
        }

        public TIn Input { get; }

        public TOut Output { get; }

        public override string ToString() => $"Bundle[{this.Input} <- {this.Output}]";
    }
}
