/*
 * Common base for one receiver's part of a salary result. Subclasses supply the per-status
 * wrappers, and this class reduces them to the single status present. StatusesHelper calls every
 * status getter plus Error, Statuses drops the nulls, and Status demands exactly one survivor.
 * InstanceId and ReceiverStateKind both build on Status.
 */
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class ReceiverSalaryResult : SdcNotificationsGroup, IReceiverSalaryResult
	{
		public ReceiverSalaryResult(XElement element) : base(element)
		{
		}

		public ReceiverSalaryResult(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public abstract DomainId DomainId { get; }

		/// <summary>
		/// Throws whenever Status throws. When the status has no Institution, it falls back to an
		/// id holding only this receiver's DomainId.
		/// </summary>
		public ReceiverId InstanceId
		{
			get
			{
				var i = Status.Institution;
				return i != null
					? i.InstanceId
					: new ReceiverId(DomainId, null);
			}
		}

		public virtual IResultError Error => Element(SdcTag.Error) is XElement e
			? new ResultError(e, Version)
			: null;

		public abstract IResultNotSupported NotSupported { get; }

		public abstract ICompletionReleaseIsMissing CompletionReleaseIsMissing { get; }

		/// <summary>
		/// Single() throws InvalidOperationException when no status child exists or when two or
		/// more do, for example both Processing and Success.
		/// </summary>
		public IResultStatus Status => Statuses.Single();

		public abstract IResultProcessing Processing { get; }

		/// <summary>
		/// Types are tested in the order Success, Processing, CompletionReleaseIsMissing,
		/// NotSupported, Error; a status matching none of them throws NotImplementedException.
		/// </summary>
		public ReceiverStateKind ReceiverStateKind
		{
			get
			{
				var s = Status;
				return
					s is IResultSuccess ? ReceiverStateKind.Success :
					s is IResultProcessing ? ReceiverStateKind.Processing :
					s is ICompletionReleaseIsMissing ? ReceiverStateKind.CompletionReleaseIsMissing :
					s is IResultNotSupported ? ReceiverStateKind.NotSupported :
					s is IResultError ? ReceiverStateKind.Error :
					throw new System.NotImplementedException("Data.ReceiverSalaryResult.StatusKind");
			}
		}

		public abstract IResultSuccess Success { get; }

		private System.Collections.Generic.IEnumerable<IResultStatus> Statuses => StatusesHelper.Where(s => s != null);

		private System.Collections.Generic.IEnumerable<IResultStatus> StatusesHelper
		{
			get
			{
				yield return this.Processing;
				yield return CompletionReleaseIsMissing;
				yield return Success;
				yield return this.Error;
				yield return this.NotSupported;
			}
		}
	}
}
