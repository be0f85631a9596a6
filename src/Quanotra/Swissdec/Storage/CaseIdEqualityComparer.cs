/*
 * Supplies three CaseId comparers. ByReference counts only the same instance as equal, ByGuid
 * defers to CaseId equality on the Guid, and DrawerSensitive also requires equal DrawerIds.
 * CaseChanges.Create uses ByReference when it is given no comparer.
 */
using Alririo;

using System;
using System.Collections.Generic;

using _Swissdec = Quanotra.Swissdec;


namespace Quanotra.Swissdec.Storage
{
	public static class CaseIdEqualityComparer
	{
		public static IEqualityComparer<CaseId> ByGuid = new ByGuidEqualityComparer();
		public static IEqualityComparer<CaseId> ByReference = new ByReferenceEqualityComparer();
		public static IEqualityComparer<CaseId> DrawerSensitive = new DrawerSensitiveEqualityComparer();

		private class ByReferenceEqualityComparer : IEqualityComparer<CaseId>
		{
			public bool Equals(CaseId x, CaseId y)
			{
				return object.ReferenceEquals(x, y);
			}

			public int GetHashCode(CaseId obj)
			{
				return obj.GetHashCodeEx();
			}
		}

		private class ByGuidEqualityComparer : IEqualityComparer<CaseId>
		{
			public bool Equals(CaseId x, CaseId y)
			{
				return object.Equals(x, y);
			}

			public int GetHashCode(CaseId obj)
			{
				return obj.GetHashCode();
			}
		}

		private class DrawerSensitiveEqualityComparer : IEqualityComparer<CaseId>
		{
			public bool Equals(CaseId x, CaseId y)
			{
				if (object.Equals(x, y))
				{
					// When both are null, object.Equals is true; that case returns here before
					// DrawerId is read, so DrawerId is only read on non-null instances.
					if (object.ReferenceEquals(x, null))
					{
						return true;
					}

					return object.Equals(x.DrawerId, y.DrawerId);
				}

				return false;
			}

			public int GetHashCode(CaseId obj)
			{
				if (obj == null)
				{
					return 0;
				}

				if (obj.DrawerId == null)
				{
					return obj.GetHashCode();
				}
				else
				{
					// Cases equal under this comparer share both Guid and DrawerId, so the XOR of
					// their hashes agrees; a null DrawerId falls back to the Guid hash alone,
					// which matches for two null drawers.
					return obj.GetHashCode() ^ obj.DrawerId.GetHashCode();
				}
			}
		}
	}
}
