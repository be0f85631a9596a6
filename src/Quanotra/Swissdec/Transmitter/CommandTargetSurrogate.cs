/*
 * Stands in for a real command target. It hands that target and a scheduler to the base class, and
 * ToString shows the real target's text.
 */
using Alririo;

using System.Reactive.Concurrency;

namespace Quanotra.Swissdec.Transmitter
{
    public class CommandTargetSurrogate : CommandTarget
    {
        public CommandTargetSurrogate(ICommandTarget realTarget, IScheduler scheduler)
            : base(target: realTarget, commandScheduler: scheduler)
        {
            this.realTarget = realTarget;
        }

        public override string ToString() => realTarget.ToString();

        private readonly ICommandTarget realTarget;
    }
}
