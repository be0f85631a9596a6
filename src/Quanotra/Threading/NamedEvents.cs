/*
 * Gives access to named system events, which separate handles can share by name; OpenOrCreate
 * reuses an existing event and creates one only when opening fails.
 */
using System.Threading;

namespace Quanotra.Threading
{
    public static class NamedEvents
    {
        public static EventWaitHandle Create(string name, bool initialState, EventResetMode mode)
        {
            return new EventWaitHandle(initialState, mode, name);
        }

        public static EventWaitHandle OpenOrCreate(string name, bool initialState, EventResetMode mode)
        {
            try
            {
                // An opened event keeps its own state and reset mode, so initialState and mode
                // only take effect in the creation fallback below.
                return EventWaitHandle.OpenExisting(name);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return new EventWaitHandle(initialState, mode, name);
            }
        }
    }
}
