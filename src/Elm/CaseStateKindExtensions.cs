/*
 * Treats every case state except Undefined and Active as frozen, and picks a stowing drawer kind:
 * Fault if faulted, else Canceled with a successor, else by state, with unlisted states giving
 * Active.
 */
namespace Elm
{
	public static class CaseStateKindExtensions
	{
		public static bool IsFreezed(this CaseStateKind self)
		{
			return self != CaseStateKind.Undefined && self != CaseStateKind.Active;
		}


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
				case CaseStateKind.Active:
					return DrawerKind.Active;

				case CaseStateKind.Completed:
					return DrawerKind.Completed;

				case CaseStateKind.Error:
					return DrawerKind.Error;

				default:
					return DrawerKind.Active;
			}
		}
	}
}
