/*
 * Keeps at most one PollingStrategy per CaseReceiverId in a dictionary, guarded by locking on that
 * dictionary. When a request state changes, CreateOrChainStrategy keeps, replaces or drops the
 * receiver's strategy depending on whether the new state is pollable. Flush drops the strategy for
 * states in polling scope that cannot be polled, and Resume asks a strategy to poll at once.
 * Strategies that leave the dictionary are handed out through an out parameter and disposed only
 * after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Alririo;
using Alririo.Diagnostics;

using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Services
{
    public class PollingService : IPollingService
    {
        public PollingService()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            TraceMT.WriteLine(">> PollingService.Dispose()");
            // Disposal runs under the lock, so no strategy can be registered or looked up while
            // the set is being torn down.
            lock (this.strategies)
            {
                this.strategies.Values.ForEach (strategy => strategy.Dispose ());
                this.strategies.Clear ();
            }
            TraceMT.WriteLine("<< PollingService.Dispose()");
        }

        #endregion

        #region IPollingService Members

        public PollingStrategy CreateOrChainStrategy(CaseReceiverId id, RequestStateKind stateKind)
        {
            // Possible outcomes: with no entry, a pollable state creates a strategy and an
            // unpollable one returns null. With an entry, the same state kind returns the existing
            // strategy. Another pollable kind registers a new strategy and disposes the old one.
            // An unpollable state removes the entry and returns null.
            if (!stateKind.InPollingScope ())
            {
                throw new ArgumentOutOfRangeException (string.Format ("{0} should be in polling scope", stateKind));
            }

            PollingStrategy disposableStrategy = null;

            try
            {
                lock (this.strategies)
                {
                    PollingStrategy strategy;
                    if (this.strategies.TryGetValue (id, out strategy))
                    {
                        return this.ChainStrategy (id, stateKind, strategy, out disposableStrategy);
                    }
                    else
                    {
                        return this.CreateStrategy (id, stateKind);
                    }
                }
            }
            finally
            {
                // Runs after the lock block has exited, so a strategy's Dispose never runs while
                // the dictionary is locked.
                if (disposableStrategy != null)
                {
                    disposableStrategy.Dispose ();
                }
            }
        }

        public void Flush(CaseReceiverId id, RequestStateKind stateKind)
        {
            // States outside polling scope, and states that are pollable, leave the dictionary
            // untouched.
            if (stateKind.InPollingScope () && !stateKind.IsPollable ())
            {
                /* Dispose the current strategy, the next stateKind is not pollable. */

                PollingStrategy disposableStrategy = null;

                lock (this.strategies)
                {
                    PollingStrategy strategy;
                    if (this.strategies.TryGetValue (id, out strategy))
                    {
                        this.UnregisterStrategy (strategy, out disposableStrategy);
                    }
                }

                if (disposableStrategy != null)
                {
                    disposableStrategy.Dispose ();
                }
            }
        }

        /// <summary>
        /// Reads the dictionary under the lock, and falls back to the entry registered without a
        /// receiver id.
        /// </summary>
        public void Resume(CaseReceiverId id)
        {
            PollingStrategy strategy;
            bool found;
            lock (this.strategies)
            {
                // The second lookup runs only when the first one misses.
                found = this.strategies.TryGetValue (id, out strategy) ||
                    this.strategies.TryGetValue (id.WithoutReceiverId (), out strategy);
            }
            if (found)
            {
                // The trigger is raised outside the lock, so the strategy's reaction to it does
                // not hold up other callers.
                strategy.ExternalTrigger.OnNext (
                    PollingState.Immediate);
            }
        }

        #endregion

        #region Private methods

        private PollingStrategy CreateStrategy(CaseReceiverId id, RequestStateKind stateKind)
        {
            if (!stateKind.IsPollable ())
            {
                return null;
            }
            else
            {
                return this.RegisterStrategy (id, stateKind);
            }
        }

        private PollingStrategy ChainStrategy(CaseReceiverId id, RequestStateKind stateKind, PollingStrategy strategy, out PollingStrategy disposableStrategy)
        {
            if (stateKind.IsPollable ())
            {
                if (strategy.StateKind == stateKind)
                {
                    // The two states are identical...
                    disposableStrategy = null;
                    return strategy;
                }
                else
                {
                    // Currently running strategy is replaced by a new one...
                    disposableStrategy = strategy;
                    return this.RegisterStrategy (id, stateKind);
                }
            }
            else
            {
                // The next state is not pollable anymore...
                this.UnregisterStrategy (strategy, out disposableStrategy);
                return null;
            }
        }

        private PollingStrategy RegisterStrategy(CaseReceiverId id, RequestStateKind stateKind)
        {
            // The indexer overwrites any entry for the id, so the caller must already hold the old
            // strategy in order to dispose it, as ChainStrategy does.
            return this.strategies[id] = PollingStrategy.Create (id, stateKind);
        }

        private void UnregisterStrategy(PollingStrategy strategy, out PollingStrategy disposableStrategy)
        {
            // Removes the entry by the strategy's own Id and hands the strategy back for disposal.
            // Callers hold the lock.
            disposableStrategy = strategy;
            this.strategies.Remove (strategy.Id);
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Dictionary is not thread-safe, and each access to it in this class happens inside a lock
        /// on it.
        /// </summary>
        private Dictionary<CaseReceiverId, PollingStrategy> strategies = new Dictionary<CaseReceiverId, PollingStrategy> ();

        #endregion
    }
}
