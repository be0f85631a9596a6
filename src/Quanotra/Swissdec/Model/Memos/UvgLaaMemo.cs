/*
 * Maps UvgLaa quittance totals into JSON memos. The success memo wraps a totals memo, which holds
 * one memo per branch plus a master total and person counts. Each branch memo holds a female and a
 * male generic total memo with two decimal sums.
 */
using Newtonsoft.Json;
using System.Linq;
using Quanotra.Json;
using Quanotra.Swissdec.Data;

using Alririo.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
	[JsonObject (MemberSerialization.OptIn)]
	public class UvgLaaBranchTotalMemo
	{
		#region Constructors

		[JsonConstructor]
		public UvgLaaBranchTotalMemo()
		{
		}

		public UvgLaaBranchTotalMemo(UvgLaaBranchTotal total)
		{
			// Female and male totals are always wrapped, so the source branch must supply both.
			this.BranchIdentifier = total.BranchIdentifier;
			this.FemaleTotals     = new UvgLaaGenericTotalMemo(total.FemaleTotals);
			this.MaleTotals       = new UvgLaaGenericTotalMemo(total.MaleTotals);
		}

        #endregion

		#region Public Methods

		[JsonProperty]
		public string BranchIdentifier
		{
			get;
			private set;
		}

		[JsonProperty]
		public UvgLaaGenericTotalMemo FemaleTotals
		{
			get;
			private set;
		}

		[JsonProperty]
		public UvgLaaGenericTotalMemo MaleTotals
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class UvgLaaGenericTotalMemo
	{
		#region Constructors

		[JsonConstructor]
		public UvgLaaGenericTotalMemo()
		{
		}

		public UvgLaaGenericTotalMemo(UvgLaaGenericTotal total)
		{
			this.NbuBuAnpApTotal = total.NbuBuAnpApTotal;
			this.BuApTotal       = total.BuApTotal;
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public decimal NbuBuAnpApTotal
		{
			get;
			private set;
		}

		[JsonProperty]
		public decimal BuApTotal
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class UvgLaaSuccessMemo : ReceiverGetResultSuccessMemo
	{
		#region Constructors

		[JsonConstructor]
		public UvgLaaSuccessMemo()
		{
		}

		/// <summary>
		/// Private, so code outside the class gets instances only through Create or through JSON
		/// reading.
		/// </summary>
		private UvgLaaSuccessMemo(UvgLaaTotalsConsumer quittanceWithoutCompletion)
		{
			this.QuittanceWithoutCompletion = new UvgLaaTotalsMemo(quittanceWithoutCompletion);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns null instead of an empty memo when there is no quittance, so callers must handle
		/// a null result. A success with a quittance gives a memo whose totals are built at once.
		/// </summary>
		public static UvgLaaSuccessMemo Create(UvgLaaSuccess success)
		{
			var quittanceWithoutCompletion = success.QuittanceWithoutCompletion;

			return quittanceWithoutCompletion == null
				? null
				: new UvgLaaSuccessMemo(quittanceWithoutCompletion);
		}

		[JsonProperty]
		public UvgLaaTotalsMemo QuittanceWithoutCompletion
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class UvgLaaTotalsMemo
	{
		#region Constructors

		[JsonConstructor]
		public UvgLaaTotalsMemo()
		{
		}

		public UvgLaaTotalsMemo(UvgLaaTotalsConsumer totals)
		{
			// Every branch total becomes one memo in source order. An empty branch list gives an
			// empty array, not null, unlike the warning and info arrays elsewhere.
			this.BranchTotals          = totals.UvgLaaBranchTotals.Select(total => new UvgLaaBranchTotalMemo(total)).ToArray();
			this.MasterTotal               = totals.UvgLaaMasterTotal;
			this.NumberOfFemalePersons = totals.NumberOfFemalePersons;
			this.NumberOfMalePersons   = totals.NumberOfMalePersons;
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public UvgLaaBranchTotalMemo[] BranchTotals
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

		[JsonProperty]
		public decimal NumberOfFemalePersons
		{
			get;
			private set;
		}

		[JsonProperty]
		public decimal NumberOfMalePersons
		{
			get;
			private set;
		}

		#endregion
	}
}
