/*
 * Turns a tax-at-source success result into JSON memos. The success memo holds an optional
 * quittance totals memo and, when a result exists, a cut-off date, one memo per staff member and a
 * summary count. The quittance totals nest a month total, optional correction months and a year
 * total. Each of these is a base totals memo with optional month fields, an optional period and
 * three decimal sums.
 */
using System;
using Newtonsoft.Json;
using System.Linq;
using Alririo.Linq;
using Quanotra.Json;
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Model.Memos
{
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceSuccessMemo : ReceiverGetResultSuccessMemo
	{
		#region Constructors

		[JsonConstructor]
		public TaxAtSourceSuccessMemo()
		{
		}

		/// <summary>
		/// The quittance and the result are handled separately, so either one, both or neither may
		/// be present.
		/// </summary>
		public TaxAtSourceSuccessMemo(TaxAtSourceSuccess success)
		{
			var quittanceWithoutCompletion = success.QuittanceWithoutCompletion;
			if (quittanceWithoutCompletion != null)
			{
				this.QuittanceWithoutCompletion = new TaxAtSourceTotalsMemo(quittanceWithoutCompletion);
			}

			var result = success.Result;
			// When Result is null these three stay null and, having no Ignore setting, are written
			// as JSON nulls.
			if (result != null)
			{
				this.ChangesConsideredUpTo = result.ChangesConsideredUpTo;
				// Each staff person becomes one memo, in source order. result.Staff and
				// result.Summary must be non-null when Result is set.
				this.Staff = result.Staff.Select(person => new TaxAtSourcePersonMemo(person)).ToArraySlim();
				this.Summary = new TaxAtSourceSummaryMemo(result.Summary);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// With NullValueHandling.Ignore, a missing quittance drops the property from the JSON
		/// entirely instead of writing null.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public TaxAtSourceTotalsMemo QuittanceWithoutCompletion
		{
			get;
			private set;
		}

		[JsonProperty]
		[JsonConverter(typeof(DateConverter))]
		public DateTime? ChangesConsideredUpTo
		{
			get;
			private set;
		}

		[JsonProperty]
		public TaxAtSourcePersonMemo[] Staff
		{
			get;
			private set;
		}

		[JsonProperty]
		public TaxAtSourceSummaryMemo Summary
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceSummaryMemo
	{
		#region Constructors

		[JsonConstructor]
		public TaxAtSourceSummaryMemo()
		{
		}

		public TaxAtSourceSummaryMemo(TaxAtSourceSummary summary)
		{
			this.NumberOfTaxAtSourceSalaryTags = summary.NumberOfTaxAtSourceSalaryTags;
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public int NumberOfTaxAtSourceSalaryTags
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceTotalsBaseMemo
	{
		#region Constructors

		[JsonConstructor]
		public TaxAtSourceTotalsBaseMemo()
		{
		}

		public TaxAtSourceTotalsBaseMemo(TaxAtSourceTotalsBase totals)
		{
			// Value is read only after the null check, so a missing current month leaves the
			// memo's field null, and the Ignore setting then omits it.
			var currentMonth = totals.CurrentMonth;
	        if (currentMonth != null)
	        {
		        this.CurrentMonth = currentMonth.Value;
	        }

			// Month is copied directly, so null passes through and is likewise omitted. Period is
			// wrapped only when present.
			this.Month = totals.Month;
			if (totals.Period != null)
			{
				this.Period = new TimePeriodMemo (totals.Period);
			}
			
			this.TotalTaxableEarning = totals.TotalTaxableEarning;
			this.TotalTaxAtSource    = totals.TotalTaxAtSource;
			this.TotalCommission     = totals.TotalCommission;
		}

        #endregion

		#region Public Methods

		/// <summary>
		/// Both month fields go through YearMonthConverter for reading and writing.
		/// </summary>
		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(YearMonthConverter))]
        public DateTime? CurrentMonth
        {
			get;
			private set;
        }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter (typeof (YearMonthConverter))]
		public DateTime? Month
		{
			get;
			private set;
		}

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public TimePeriodMemo Period
		{
			get;
			private set;
		}

		[JsonProperty]
		public decimal TotalTaxableEarning
		{
			get;
			private set;
		}

		[JsonProperty]
		public decimal TotalTaxAtSource
		{
			get;
			private set;
		}

		[JsonProperty]
		public decimal TotalCommission
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceTotalsMemo
	{
		#region Constructors

		[JsonConstructor]
		public TaxAtSourceTotalsMemo()
		{
		}

		public TaxAtSourceTotalsMemo(TaxAtSourceTotalsConsumer totals)
		{
			// TotalMonth and TotalYear are always built, so the consumer must supply both. A null
			// source throws in the base memo constructor.
			this.TotalMonth = new TaxAtSourceTotalsBaseMemo(totals.TotalMonth);

			// An empty list of correction months leaves CorrectionMonths null rather than an empty
			// array.
			var correctionMonths = totals.CorrectionMonth.ToArraySlim();
			if (correctionMonths.Any())
			{
				this.CorrectionMonths =
					correctionMonths.Select(correctionMonth => new TaxAtSourceTotalsBaseMemo(correctionMonth))
							.ToArray();
			}

			this.TotalYear = new TaxAtSourceTotalsBaseMemo(totals.TotalYear);
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public TaxAtSourceTotalsBaseMemo TotalMonth
		{
			get;
			private set;
		}

		[JsonProperty]
		public TaxAtSourceTotalsBaseMemo[] CorrectionMonths
		{
			get;
			private set;
		}

		[JsonProperty]
		public TaxAtSourceTotalsBaseMemo TotalYear
		{
			get;
			private set;
		}

		#endregion
	}
}
