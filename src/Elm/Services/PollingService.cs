/*
 * Keeps at most one polling strategy per case/receiver id, and keeps, swaps or drops it as a
 * request's state kind changes. CreateOrChainStrategy and Flush change the map under a lock on the
 * dictionary. Any strategy they displace is disposed only after that lock is released. Resume
 * looks up a strategy and pushes an Immediate state into its external trigger, which lets a
 * waiting polling state run at once. Dispose tears down every registered strategy.
 */
using System;
using System.Collections.Generic;

namespace Elm.Services
{
    public class PollingService : IPollingService, IDisposable
    {
        /// <summary>
        /// Shared by all public methods and also used as the lock object; every read and write of
        /// it happens inside lock (strategies). RegisterStrategy stores each strategy under the id
        /// it was created with, which lets UnregisterStrategy remove it by strategy.Id.
        /// </summary>
        private Dictionary<Storage.CaseReceiverId, PollingStrategy> strategies = new Dictionary<Storage.CaseReceiverId, PollingStrategy> ();

        public void Dispose()
        {
            // Disposes each strategy's trigger and empties the map in one locked step, so no
            // lookup can find a disposed strategy still registered.
            lock (strategies)
            {
                strategies.Values.ForEach(strategy => strategy.Dispose());
                strategies.Clear();
            }
        }


        public PollingStrategy CreateOrChainStrategy(Storage.CaseReceiverId id, RequestStateKind stateKind)
        {
            // Kinds outside the polling scope are rejected outright. Kinds inside it that are not
            // pollable are accepted and lead to removal or a null result.
            if (!stateKind.InPollingScope())
            {
                throw new ArgumentOutOfRangeException(string.Format("{0} should be in polling scope", stateKind));
            }
            // Set by ChainStrategy when an existing strategy is replaced or dropped. The finally
            // block disposes it after the lock block has exited, so this disposal never runs while
            // the map is locked.
            PollingStrategy disposableStrategy = null;
            try
            {
                lock (strategies)
                {
                    PollingStrategy strategy = null;
                    if (strategies.TryGetValue(id, out strategy))
                    {
                        return ChainStrategy(id, stateKind, strategy, out disposableStrategy);
                    }
                    else
                    {
                        // Without an existing entry, a non-pollable kind returns null and
                        // registers nothing.
                        return CreateStrategy(id, stateKind);
                    }
                }
            }
            finally
            {
                disposableStrategy?.Dispose();
            }
        }

        public void Flush(Storage.CaseReceiverId id, RequestStateKind stateKind)
        {
            // Only kinds that are in scope but not pollable remove a strategy; for a pollable
            // kind, or one outside the scope, the call does nothing.
            if (stateKind.InPollingScope() && !stateKind.IsPollable())
            {
                PollingStrategy disposableStrategy = null;
                lock (strategies)
                {
                    if (strategies.TryGetValue(id, out var  strategy))
                    {
                        UnregisterStrategy(strategy, out disposableStrategy);
                    }
                }
                // Disposed outside the lock, as in CreateOrChainStrategy.
                disposableStrategy?.Dispose();
            }
        }


        /// <summary>
        /// Looks up the exact id first, then the same id without its receiver, so a resume on a
        /// receiver-specific id also reaches a case-wide strategy. This lookup is taken under the
        /// lock.
        /// </summary>
        public void Resume(Storage.CaseReceiverId id)
        {
            PollingStrategy strategy;
            bool found;
            lock (strategies)
            {
                found = strategies.TryGetValue(id, out strategy) ||
                    strategies.TryGetValue(id.WithoutReceiverId(), out strategy);
            }
            // The trigger fires after the lock is released. A state scheduled through
            // ScheduleResume receives this Immediate value and wins its race against the remaining
            // delay.
            if (found)
            {
                strategy.ExternalTrigger.OnNext(PollingState.Immediate);
            }
        }

        public override string ToString()
        {
            return "PollingService";
        }

        private PollingStrategy CreateStrategy(Storage.CaseReceiverId id, RequestStateKind stateKind)
        {
            if (!stateKind.IsPollable())
            {
                return null;
            }
            return RegisterStrategy(id, stateKind);
        }

        private PollingStrategy ChainStrategy(Storage.CaseReceiverId id, RequestStateKind stateKind, PollingStrategy strategy, out PollingStrategy disposableStrategy)
        {
            // Example: with an entry for Submitted, a call with Submitted returns the same
            // strategy and keeps its poll count. A call with Ready registers a fresh strategy with
            // count zero and hands the old one back for disposal. A non-pollable kind removes the
            // entry and returns null.
            if (stateKind.IsPollable())
            {
                if (strategy.StateKind == stateKind)
                {
                    disposableStrategy = null;
                    return strategy;
                }
                else
                {
                    disposableStrategy = strategy;
                    return RegisterStrategy(id, stateKind);
                }
            }
            UnregisterStrategy(strategy, out disposableStrategy);
            return null;
        }

        private PollingStrategy RegisterStrategy(Storage.CaseReceiverId id, RequestStateKind stateKind)
        {
            // The indexer overwrites any entry for the id, which is how ChainStrategy replaces a
            // strategy whose kind differs.
            return strategies[id] = PollingStrategy.Create(id, stateKind);
        }

        private void UnregisterStrategy(PollingStrategy strategy, out PollingStrategy disposableStrategy)
        {
            disposableStrategy = strategy;
            strategies.Remove(strategy.Id);
        }
    }

}
