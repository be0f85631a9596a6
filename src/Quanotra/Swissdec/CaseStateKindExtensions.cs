/*
 * Decides whether a case state is frozen and which drawer a case is stowed in.
 */
namespace Quanotra.Swissdec
{
    public static class CaseStateKindExtensions
    {
        public static bool IsFreezed(this CaseStateKind self)
        {
            // Relies on enum order: Completed and every state declared after it are frozen.
            return self >= CaseStateKind.Completed;
        }

        /// <summary>
        /// A fault takes precedence over a successor, which takes precedence over the case state;
        /// for example, an Error case with a successor goes to Canceled.
        /// </summary>
        public static DrawerKind ToStowingDrawerKind(this CaseStateKind self, bool hasSuccessor, bool isFaulted)
        {
            if (isFaulted)
            {
                return DrawerKind.Fault;
            }
            if (hasSuccessor)
            {
                return DrawerKind.Canceled;
            }
            switch (self)
            {
                case CaseStateKind.Completed: return DrawerKind.Completed;
                case CaseStateKind.Error: return DrawerKind.Error;
                default: return DrawerKind.Active;
            }
        }
    }
}
