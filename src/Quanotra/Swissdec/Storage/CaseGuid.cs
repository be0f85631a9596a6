/*
 * Merges an optional case Guid into a previous one: the Null sentinel clears it, null keeps the
 * previous value, and any other value replaces it.
 */
using System;


namespace Quanotra.Swissdec.Storage
{
	public static class CaseGuid
	{
		public static readonly Guid NotInitialized = Guid.Empty;
		public static readonly Guid Null = new Guid("7C19444B-8400-4531-BFFC-51BCB5770A23");

		public static Guid? Set(this Guid? self, Guid? previous)
		{
			if (self != CaseGuid.Null)
            {
				return self ?? previous;
			}

			return null;
		}
	}
}
