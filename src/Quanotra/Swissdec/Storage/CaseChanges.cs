/*
 * Captures an old and a new case snapshot when they differ. Create treats them as changed if their
 * ids differ under the given comparer (by reference when none is passed) or if their manifests are
 * different instances; otherwise it returns null.
 */
using Alririo;


namespace Quanotra.Swissdec.Storage
{

	public class CaseChanges
	{
		internal static CaseChanges Create(IStoreCase newCase, IStoreCase oldCase, System.Collections.Generic.IEqualityComparer<CaseId> caseIdComparer)
		{
			caseIdComparer = caseIdComparer ?? CaseIdEqualityComparer.ByReference;

			if (!caseIdComparer.Equals(newCase.Id, oldCase.Id) || !object.ReferenceEquals(oldCase.Manifest, newCase.Manifest))
			{
				return new CaseChanges(newCase, oldCase);
			}

			return null;
		}

		private CaseChanges(IStoreCase newCase, IStoreCase oldCase)
		{
			this.NewCase = newCase;
			this.OldCase = oldCase;
		}

		public IStoreCase NewCase { get; }
		public IStoreCase OldCase { get; }

		public override string ToString()
		{
			return this.ToString(Indent.Zero);
		}

		public string ToString(IIndent indent)
		{
			return string.Format("{0}{1} changed", indent.Margin, this.NewCase);
		}
	}


}
