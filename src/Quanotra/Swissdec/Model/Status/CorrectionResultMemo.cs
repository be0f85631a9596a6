/*
 * These classes turn receiver results from the data model into Json.NET memo objects for the
 * tax-at-source, UVG/LAA and UVGZ/LAAC cases. Each memo has two constructors. The parameterless
 * one, marked JsonConstructor, is used when reading JSON back, after which Json.NET fills the
 * private setters of the JsonProperty members. The other takes the model object, copies its values
 * and wraps nested parts in their own memos, so TaxAtSourceSuccessMemo sits at the root of a tree
 * that reaches down through persons and salaries to CorrectionResultMemo. Optional parts stay null
 * when the source lacks them, and NullValueHandling.Ignore then leaves them out of the output.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model.Memos;
using Newtonsoft.Json;
using System;
using System.Linq;
using Alririo;
using Alririo.Linq;
using Newtonsoft.Json.Converters;

namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// A correction result can carry a reversal, a request to await a correction from the company,
	/// both, or neither. Each part that is present gets its own memo.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class CorrectionResultMemo
	{
		[JsonConstructor]
		public CorrectionResultMemo()
		{
		}

		public CorrectionResultMemo(CorrectionResult correction)
		{
			// Each part is read into a local and wrapped only when it is non-null. A correction
			// with neither part therefore serializes as an empty object {}.
			var reversal = correction.Reversal;
			if (reversal != null)
			{
				this.Reversal = new ReversalMemo (reversal);
			}
			var awaitCorrectionFromCompany = correction.AwaitCorrectionFromCompany;
			if (awaitCorrectionFromCompany != null)
			{
				this.AwaitCorrectionFromCompany = new AwaitCorrectionFromCompanyMemo (awaitCorrectionFromCompany);
			}
		}

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public ReversalMemo Reversal { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public AwaitCorrectionFromCompanyMemo AwaitCorrectionFromCompany { get; private set; }
	}

	/// <summary>
	/// Holds the tax-at-source values before and after a correction for one month, plus any
	/// comments attached to it.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class ReversalMemo
	{
		[JsonConstructor]
		public ReversalMemo()
		{
		}

		public ReversalMemo(ReversalResult correction)
		{
			Month = correction.Month;
			// Old and New are wrapped without a null check, and the TaxAtSourceCorrectionMemo
			// constructor reads members of its argument. Both must therefore be non-null in the
			// source.
			Old = new TaxAtSourceCorrectionMemo (correction.Old);
			New = new TaxAtSourceCorrectionMemo (correction.New);

			// The comments are materialized once. They are kept only when at least one exists, so
			// an empty list leaves Comments null and it is omitted rather than written as [].
			var comments = correction.Comment.ToArraySlim ();
			if (comments.Any ())
			{
				Comments = comments.Select (comment => new NotificationMemo (comment)).ToArray ();
			}
		}

		[JsonProperty]
		[JsonConverter (typeof (YearMonthConverter))]
		public DateTime Month { get; private set; }

		[JsonProperty]
		public TaxAtSourceCorrectionMemo Old { get; private set; }

		[JsonProperty]
		public TaxAtSourceCorrectionMemo New { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public NotificationMemo[] Comments { get; private set; }
	}

	/// <summary>
	/// Copies the three category strings as they are. Any of them that is null is left out of the
	/// JSON.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceCategoryMemo
	{
		[JsonConstructor]
		public TaxAtSourceCategoryMemo()
		{
		}

		public TaxAtSourceCategoryMemo(TaxAtSourceCategory category)
		{
			TaxAtSourceCode = category.TaxAtSourceCode;
			CategoryPredefined = category.CategoryPredefined;
			CategoryOpen = category.CategoryOpen;
		}

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public string TaxAtSourceCode { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public string CategoryPredefined { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public string CategoryOpen { get; private set; }
	}

	/// <summary>
	/// Holds one side, old or new, of a tax-at-source correction. The two categories are wrapped
	/// only when present, and the three amounts are copied as nullable decimals.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceCorrectionMemo
	{
		[JsonConstructor]
		public TaxAtSourceCorrectionMemo()
		{
		}

		public TaxAtSourceCorrectionMemo(TaxAtSourceCorrectionBase correction)
		{
			var declarationCategory = correction.DeclarationCategory;
			if (declarationCategory != null)
			{
				this.DeclarationCategory = new DeclarationCategoryMemo (declarationCategory);
			}
			var taxAtSourceCategory = correction.TaxAtSourceCategory;
			if (taxAtSourceCategory != null)
			{
				this.TaxAtSourceCategory = new TaxAtSourceCategoryMemo (taxAtSourceCategory);
			}
			// The amounts keep the difference between zero and missing. For example, TaxAtSource 0
			// is written as 0, while a null TaxAtSource is omitted entirely.
			TaxableEarning = correction.TaxableEarning;
			AscertainedTaxableEarning = correction.AscertainedTaxableEarning;
			TaxAtSource = correction.TaxAtSource;
		}

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public DeclarationCategoryMemo DeclarationCategory { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public TaxAtSourceCategoryMemo TaxAtSourceCategory { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public decimal? TaxableEarning { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public decimal? AscertainedTaxableEarning { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public decimal? TaxAtSource { get; private set; }
	}

	/// <summary>
	/// Flattens a person's identity into one object, lifting the two insurance numbers out of the
	/// nested identification so they sit beside the name fields.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourcePersonIdentityMemo
	{
		[JsonConstructor]
		public TaxAtSourcePersonIdentityMemo()
		{
		}

		public TaxAtSourcePersonIdentityMemo(TaxAtSourcePerson person)
		{
			// The identification is dereferenced directly, so person.SocialInsuranceIdentification
			// must be non-null.
			var socialInsuranceIdentification = person.SocialInsuranceIdentification;
			AhvAvsNumber = socialInsuranceIdentification.AhvAvsNumber;
			SvAsNumber = socialInsuranceIdentification.SvAsNumber;
			LastName = person.LastName;
			FirstName = person.FirstName;
			Sex = person.Sex;
			DateOfBirth = person.DateOfBirth;
			if (person.CivilStatus != null)
			{
				CivilStatus = new CivilStatusMemo (person.CivilStatus);
			}
		}

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public string AhvAvsNumber { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public string SvAsNumber { get; private set; }

		/// <summary>
		/// The names have no null handling. Unlike the optional fields, a null name is written as
		/// JSON null.
		/// </summary>
		[JsonProperty]
		public string LastName { get; private set; }

		[JsonProperty]
		public string FirstName { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter (typeof (StringEnumConverter))]
		public Sex? Sex { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter (typeof (DateConverter))]
		public DateTime? DateOfBirth { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public CivilStatusMemo CivilStatus { get; private set; }
	}

	/// <summary>
	/// Gathers one person's tax-at-source data: employee number, identity, salaries, and any
	/// warnings and info notifications.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourcePersonMemo
	{
		[JsonConstructor]
		public TaxAtSourcePersonMemo()
		{
		}

		public TaxAtSourcePersonMemo(TaxAtSourcePerson person)
		{
			EmployeeNumber = person.EmployeeNumber;
			// The identity memo is built from the same person object, not from a separate identity
			// part.
			Identity = new TaxAtSourcePersonIdentityMemo (person);
			// Each group entry is cast with as. An entry that is not a TaxAtSourceSalary becomes
			// null, and the salary memo constructor reads from its argument, so every entry must
			// have that type. The salary array is kept even when it is empty.
			TaxAtSourceSalaries =
				person.TaxAtSourceSalaryGroup.Select (salary => new TaxAtSourceSalaryMemo (salary as TaxAtSourceSalary)).ToArraySlim ();

			var warning = person.Warning;
			// Unlike the salaries, empty warning and info lists leave their properties null, so
			// they are omitted.
			if (warning.Any ())
			{
				Warnings = warning.Select (notification => new NotificationMemo (notification)).ToArray ();
			}

			var info = person.Info;
			if (info.Any ())
			{
				Infos = info.Select (notification => new NotificationMemo (notification)).ToArray ();
			}
		}

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public string EmployeeNumber { get; private set; }

		[JsonProperty]
		public TaxAtSourcePersonIdentityMemo Identity { get; private set; }

		[JsonProperty]
		public TaxAtSourceSalaryMemo[] TaxAtSourceSalaries { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public NotificationMemo[] Warnings { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public NotificationMemo[] Infos { get; private set; }
	}

	/// <summary>
	/// Holds one salary record: canton, municipality, current month, confirmation flag and any
	/// corrections.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceSalaryMemo
	{
		[JsonConstructor]
		public TaxAtSourceSalaryMemo()
		{
		}

		public TaxAtSourceSalaryMemo(TaxAtSourceSalary salary)
		{
			TaxAtSourceCanton = salary.TaxAtSourceCanton;
			TaxAtSourceMunicipalityId = salary.TaxAtSourceMunicipalityId;
			// The month is stored as the text of the source value's ToString(), not through a date
			// converter. Its JSON form is whatever that type's ToString produces.
			CurrentMonth = salary.CurrentMonth.ToString ();
			CurrentConfirmed = salary.CurrentConfirmed;

			// The corrections are materialized once. An empty set leaves Corrections null, so it
			// is omitted.
			var corrections = salary.Correction.ToArraySlim ();
			if (corrections.Any ())
			{
				Corrections = corrections.Select (correction => new CorrectionResultMemo (correction)).ToArray ();
			}
		}

		[JsonProperty]
		[JsonConverter (typeof (StringEnumConverter))]
		public Canton TaxAtSourceCanton { get; private set; }

		[JsonProperty]
		public int TaxAtSourceMunicipalityId { get; private set; }

		[JsonProperty]
		public string CurrentMonth { get; private set; }

		[JsonProperty]
		public bool CurrentConfirmed { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public CorrectionResultMemo[] Corrections { get; private set; }
	}

	/// <summary>
	/// Root memo for a successful tax-at-source result. The quittance totals and the result body
	/// are handled independently, and either one may be absent.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceSuccessMemo : ReceiverGetResultSuccessMemo
	{
		[JsonConstructor]
		public TaxAtSourceSuccessMemo()
		{
		}

		public TaxAtSourceSuccessMemo(TaxAtSourceSuccess success)
		{
			var quittance = success.QuittanceWithoutCompletion;
			if (quittance != null)
			{
				this.QuittanceWithoutCompletion = new TaxAtSourceTotalsMemo (quittance);
			}
			// When Result is null, ChangesConsideredUpTo, Staff and Summary all stay null and drop
			// out of the JSON. When it is present, all three are set, and Summary is wrapped
			// without a null check.
			var result = success.Result;
			if (result != null)
			{
				this.ChangesConsideredUpTo = result.ChangesConsideredUpTo;
				// The staff are converted one memo per person, in source order.
				this.Staff = result.Staff.Select (person => new TaxAtSourcePersonMemo (person)).ToArraySlim ();
				this.Summary = new TaxAtSourceSummaryMemo (result.Summary);
			}
		}

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public TaxAtSourceTotalsMemo QuittanceWithoutCompletion { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter (typeof (DateConverter))]
		public DateTime? ChangesConsideredUpTo { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public TaxAtSourcePersonMemo[] Staff { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public TaxAtSourceSummaryMemo Summary { get; private set; }
	}

	/// <summary>
	/// Keeps only the count of salary tags reported in the summary.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceSummaryMemo
	{
		[JsonConstructor]
		public TaxAtSourceSummaryMemo()
		{
		}

		public TaxAtSourceSummaryMemo(TaxAtSourceSummary summary)
		{
			NumberOfTaxAtSourceSalaryTags = summary.NumberOfTaxAtSourceSalaryTags;
		}

		[JsonProperty]
		public int NumberOfTaxAtSourceSalaryTags { get; private set; }
	}

	/// <summary>
	/// Holds the totals for a single month or period. The month fields use the year-month
	/// converter, and the three sums are always written, zero included.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceTotalsBaseMemo
	{
		[JsonConstructor]
		public TaxAtSourceTotalsBaseMemo()
		{
		}

		public TaxAtSourceTotalsBaseMemo(TaxAtSourceTotalsBase totals)
		{
			// CurrentMonth is copied only when the source holds a value. Otherwise it stays null
			// and is omitted.
			var currentMonth = totals.CurrentMonth;
			if (currentMonth != null)
			{
				CurrentMonth = currentMonth.Value;
			}

			Month = totals.Month;

			// The period is wrapped only when present.
			if (totals.Period != null)
			{
				Period = new TimePeriodMemo (totals.Period);
			}

			TotalTaxableEarning = totals.TotalTaxableEarning;
			TotalTaxAtSource = totals.TotalTaxAtSource;
			TotalCommission = totals.TotalCommission;
		}

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter (typeof (YearMonthConverter))]
		public DateTime? CurrentMonth { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter (typeof (YearMonthConverter))]
		public DateTime? Month { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public TimePeriodMemo Period { get; private set; }

		[JsonProperty]
		public decimal TotalTaxableEarning { get; private set; }

		[JsonProperty]
		public decimal TotalTaxAtSource { get; private set; }

		[JsonProperty]
		public decimal TotalCommission { get; private set; }
	}

	/// <summary>
	/// Groups the totals of the current month, the year, and any corrected months.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class TaxAtSourceTotalsMemo
	{
		[JsonConstructor]
		public TaxAtSourceTotalsMemo()
		{
		}

		public TaxAtSourceTotalsMemo(TaxAtSourceTotalsConsumer totals)
		{
			// TotalMonth and TotalYear are wrapped unconditionally and must be non-null.
			// CorrectionMonths stays null, and is omitted, when there are none.
			TotalMonth = new TaxAtSourceTotalsBaseMemo (totals.TotalMonth);
			var correctionMonths = totals.CorrectionMonth.ToArraySlim ();
			if (correctionMonths.Any ())
			{
				this.CorrectionMonths =
					correctionMonths.Select (correctionMonth => new TaxAtSourceTotalsBaseMemo (correctionMonth)).ToArray ();
			}
			TotalYear = new TaxAtSourceTotalsBaseMemo (totals.TotalYear);
		}

		[JsonProperty]
		public TaxAtSourceTotalsBaseMemo TotalMonth { get; private set; }

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public TaxAtSourceTotalsBaseMemo[] CorrectionMonths { get; private set; }

		[JsonProperty]
		public TaxAtSourceTotalsBaseMemo TotalYear { get; private set; }
	}

	/// <summary>
	/// Holds one branch's totals, split by sex. Both sides are wrapped without checks, so both must
	/// be present.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class UvgLaaBranchTotalMemo
	{
		[JsonConstructor]
		public UvgLaaBranchTotalMemo()
		{
		}

		public UvgLaaBranchTotalMemo(UvgLaaBranchTotal total)
		{
			BranchIdentifier = total.BranchIdentifier;
			FemaleTotals = new UvgLaaGenericTotalMemo (total.FemaleTotals);
			MaleTotals = new UvgLaaGenericTotalMemo (total.MaleTotals);
		}

		[JsonProperty]
		public string BranchIdentifier { get; private set; }

		[JsonProperty]
		public UvgLaaGenericTotalMemo FemaleTotals { get; private set; }

		[JsonProperty]
		public UvgLaaGenericTotalMemo MaleTotals { get; private set; }
	}

	/// <summary>
	/// Copies the two decimal totals exactly as received. Both are always written, zero included.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class UvgLaaGenericTotalMemo
	{
		[JsonConstructor]
		public UvgLaaGenericTotalMemo()
		{
		}

		/// <summary>
		/// Builds the memo from the receiver totals; reloading from JSON uses the parameterless
		/// constructor instead.
		/// </summary>
		public UvgLaaGenericTotalMemo(UvgLaaGenericTotal total)
		{
			NbuBuAnpApTotal = total.NbuBuAnpApTotal;
			BuApTotal = total.BuApTotal;
		}

		[JsonProperty]
		public decimal NbuBuAnpApTotal { get; private set; }

		[JsonProperty]
		public decimal BuApTotal { get; private set; }
	}

	/// <summary>
	/// Memo for a UVG/LAA success. Its content is the quittance totals alone.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class UvgLaaSuccessMemo : ReceiverGetResultSuccessMemo
	{
		/// <summary>
		/// Returns null when the success carries no quittance. Callers therefore receive either a
		/// populated memo or null, never an empty one.
		/// </summary>
		public static UvgLaaSuccessMemo Create(UvgLaaSuccess success)
		{
			var quittance = success.QuittanceWithoutCompletion;
			if (quittance != null)
			{
				return new UvgLaaSuccessMemo (quittance);
			}

			return null;
		}

		[JsonConstructor]
		public UvgLaaSuccessMemo()
		{
		}

		/// <summary>
		/// The constructor is private, so outside code can only get a filled instance through
		/// Create. The parameterless constructor is left for deserialization.
		/// </summary>
		private UvgLaaSuccessMemo(UvgLaaTotalsConsumer quittanceWithoutCompletion)
		{
			this.QuittanceWithoutCompletion = new UvgLaaTotalsMemo (quittanceWithoutCompletion);
		}

		[JsonProperty]
		public UvgLaaTotalsMemo QuittanceWithoutCompletion { get; private set; }
	}

	/// <summary>
	/// Holds the UVG/LAA totals: one memo per branch, a master total and the counts of women and
	/// men.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class UvgLaaTotalsMemo
	{
		[JsonConstructor]
		public UvgLaaTotalsMemo()
		{
		}

		public UvgLaaTotalsMemo(UvgLaaTotalsConsumer totals)
		{
			// The branch totals are converted even when the list is empty, so an empty list is
			// written as [] rather than omitted.
			BranchTotals = totals.UvgLaaBranchTotals.Select (total => new UvgLaaBranchTotalMemo (total)).ToArray ();
			MasterTotal = totals.UvgLaaMasterTotal;
			NumberOfFemalePersons = totals.NumberOfFemalePersons;
			NumberOfMalePersons = totals.NumberOfMalePersons;
		}

		[JsonProperty]
		public UvgLaaBranchTotalMemo[] BranchTotals { get; private set; }

		[JsonProperty]
		public decimal MasterTotal { get; private set; }

		[JsonProperty]
		public decimal NumberOfFemalePersons { get; private set; }

		[JsonProperty]
		public decimal NumberOfMalePersons { get; private set; }
	}

	/// <summary>
	/// Follows the same pattern as UvgLaaSuccessMemo. Create returns null when there is no
	/// quittance, and the private constructor wraps one when there is.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class UvgzLaacSuccessMemo : ReceiverGetResultSuccessMemo
	{
		public static UvgzLaacSuccessMemo Create(UvgzLaacSuccess success)
		{
			var quittance = success.QuittanceWithoutCompletion;
			if (quittance != null)
			{
				return new UvgzLaacSuccessMemo (quittance);
			}

			return null;
		}

		[JsonConstructor]
		public UvgzLaacSuccessMemo()
		{
		}

		private UvgzLaacSuccessMemo(UvgzLaacTotalsConsumer quittanceWithoutCompletion)
		{
			this.QuittanceWithoutCompletion = new UvgzLaacTotalsMemo (quittanceWithoutCompletion);
		}

		[JsonProperty]
		public UvgzLaacTotalsMemo QuittanceWithoutCompletion { get; private set; }
	}

	/// <summary>
	/// Holds the UVGZ/LAAC totals: one CategoryTotalMemo per category total, plus the master total.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class UvgzLaacTotalsMemo
	{
		[JsonConstructor]
		public UvgzLaacTotalsMemo()
		{
		}

		public UvgzLaacTotalsMemo(UvgzLaacTotalsConsumer totals)
		{
			// The category list is converted even when empty, so it is written as [], and the
			// master total is always written.
			CategoryTotals = totals.UvgzLaacCategoryTotals.Select (total => new CategoryTotalMemo (total)).ToArray ();
			MasterTotal = totals.UvgzLaacMasterTotal;
		}

		[JsonProperty]
		public CategoryTotalMemo[] CategoryTotals { get; private set; }

		[JsonProperty]
		public decimal MasterTotal { get; private set; }
	}
}
