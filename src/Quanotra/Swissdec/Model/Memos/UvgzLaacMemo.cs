/*
 * Maps UvgzLaac quittance totals into JSON memos. Create yields a success memo only when a
 * quittance exists. Its totals memo holds one CategoryTotalMemo per category total plus the master
 * total.
 */
using Newtonsoft.Json;
using System.Linq;
using Quanotra.Json;
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Model.Memos
{
	[JsonObject (MemberSerialization.OptIn)]
	public class UvgzLaacSuccessMemo : ReceiverGetResultSuccessMemo
	{
		#region Constructors

		[JsonConstructor]
		public UvgzLaacSuccessMemo()
		{
		}

		/// <summary>
		/// Private, so instances come only from Create or from JSON reading.
		/// </summary>
		private UvgzLaacSuccessMemo(UvgzLaacTotalsConsumer quittanceWithoutCompletion)
		{
			this.QuittanceWithoutCompletion = new UvgzLaacTotalsMemo(quittanceWithoutCompletion);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns null when the success has no quittance, so callers must be ready for a null
		/// memo.
		/// </summary>
		public static UvgzLaacSuccessMemo Create(UvgzLaacSuccess success)
		{
			var quittanceWithoutCompletion = success.QuittanceWithoutCompletion;

			return quittanceWithoutCompletion == null
				? null
				: new UvgzLaacSuccessMemo(quittanceWithoutCompletion);
		}

		[JsonProperty]
		public UvgzLaacTotalsMemo QuittanceWithoutCompletion
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class UvgzLaacTotalsMemo
	{
		#region Constructors

		[JsonConstructor]
		public UvgzLaacTotalsMemo()
		{
		}

		public UvgzLaacTotalsMemo(UvgzLaacTotalsConsumer totals)
		{
			// Each category total becomes one memo in source order. An empty list gives an empty
			// array rather than null.
			this.CategoryTotals = totals.UvgzLaacCategoryTotals.Select(total => new CategoryTotalMemo(total))
						  .ToArray();
			this.MasterTotal = totals.UvgzLaacMasterTotal;
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public CategoryTotalMemo[] CategoryTotals
		{
			get;
			private set;
		}

		[JsonProperty]
		public decimal MasterTotal
		{
			get;
			private set;
		}

		#endregion
	}
}
