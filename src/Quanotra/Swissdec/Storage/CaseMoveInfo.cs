/*
 * Immutable pair of the source and target case ids of a case move, printed as "source -> target".
 */
namespace Quanotra.Swissdec.Storage
{
	public struct CaseMoveInfo
	{
		public CaseMoveInfo(CaseId sourceId, CaseId targetId)
		{
			this.SourceId = sourceId;
			this.TargetId = targetId;
		}

		public readonly CaseId SourceId;
		public readonly CaseId TargetId;

		public override string ToString()
		{
			return string.Format("{0} -> {1}", this.SourceId, this.TargetId);
		}
	}
}
