using System;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Empty message indicating a <c>true</c> state.
    /// </summary>
    public class True : IStatus
    {
        // Just to support conditional expressions.
        public static implicit operator Boolean(True e) { return true; }
    }
}
