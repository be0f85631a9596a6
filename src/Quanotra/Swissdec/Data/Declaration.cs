/*
 * Typed wrappers over the XML elements of a salary declaration. Each class reads its child
 * elements by tag through the base `Element`/`Elements` helpers and casts their text to a CLR
 * type. Nested children are wrapped in new instances that carry the parent's `Version`. Each class
 * names the root tag it accepts and, where needed, the order of its child tags. Several members
 * change with `ElmVersion.V5`: some only exist before it, some only from it on. `Institutions`
 * flattens all institution lists into one sequence. `SalaryCounters.Update` counts salaries per
 * kind and writes those counts back as counter elements.
 */
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Identifies a person for social insurance, either by a direct number element or, before V5,
	/// by a nested `SvAsAhvAvsNumber` pair.
	/// </summary>
	public class SocialInsuranceIdentification : SwissdecData
	{
		public SocialInsuranceIdentification(XElement element) : base(element)
		{
		}

		public SocialInsuranceIdentification(XElement element, ElmVersion version) : base(element, version)
		{
		}

		/// <summary>
		/// Before V5 the direct `AhvAvsNumber` child wins, and the nested pair is the fallback.
		/// From V5 on the result is null even if such an element exists. For example, a pre-V5
		/// element holding only the pair yields the pair's `AhvAvsNumber`.
		/// </summary>
		public string AhvAvsNumber
			=> Version < ElmVersion.V5
				? (string) Element(SdTag.AhvAvsNumber) ?? this.SvAsAhvAvsNumber?.AhvAvsNumber
				: null;

		/// <summary>
		/// Not gated by version here, but the nested fallback can only give a value before V5,
		/// because `SvAsAhvAvsNumber` below returns null from V5 on.
		/// </summary>
		public string SvAsNumber
			=> (string) Element(SdTag.SvAsNumber)
			?? this.SvAsAhvAvsNumber?.SvAsNumber;

		/// <summary>
		/// A presence flag: the element's content is ignored, and only whether it exists matters.
		/// </summary>
		public bool Unknown
			=> Element(SdTag.Unknown) != null;

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SocialInsuranceIdentification;
			}
		}

		/// <summary>
		/// A new wrapper is built on each read. It is null from V5 on, or when the child is absent,
		/// which is what ends both `??` fallbacks above.
		/// </summary>
		private SvAsAhvAvsNumber SvAsAhvAvsNumber
			=> Version < ElmVersion.V5
				? Element(SdTag.SvAsAhvAvsNumber) is XElement ahvAvs
					? new SvAsAhvAvsNumber(ahvAvs, Version)
					: null
				: null;
	}

	/// <summary>
	/// Holds the pair of old and new insurance numbers as two child elements.
	/// </summary>
	public class SvAsAhvAvsNumber : SwissdecData
	{
		public SvAsAhvAvsNumber(XElement element) : base(element)
		{
		}

		public SvAsAhvAvsNumber(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public string SvAsNumber
		{
			get => (string) Element(SdTag.SvAsNumber);
			private set => SetValue(SdTag.SvAsNumber, value);
		}

		public string AhvAvsNumber
		{
			get => (string) Element(SdTag.AhvAvsNumber);
			private set => SetValue(SdTag.AhvAvsNumber, value);
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SvAsAhvAvsNumber;
			}
		}

		/// <summary>
		/// `SvAsNumber` is declared before `AhvAvsNumber`.
		/// </summary>
		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.SvAsNumber;
				yield return SdTag.AhvAvsNumber;
			}
		}
	}

	/// <summary>
	/// Employment data of one person: working time, rates, dates and flags. Which children apply
	/// depends on the version.
	/// </summary>
	public class Work : SwissdecData
	{
		public Work(XElement element) : base(element)
		{
		}

		public Work(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public WorkingTime WorkingTime
		{
			// Returns a fresh wrapper per read, sharing this element and `Version`, or null when
			// the child is missing.
			get => Element(SdTag.WorkingTime) is XElement e ? new WorkingTime(e, Version) : null;
			private set => SetElement(SdTag.WorkingTime, value);
		}

		public decimal? ActivityRate
		{
			// The nullable cast yields null when the element is absent, but throws a
			// `FormatException` if the text is not a decimal.
			get => (decimal?) Element(SdTag.ActivityRate);
			private set => SetValue(SdTag.ActivityRate, value);
		}

		public System.DateTime EntryDate
		{
			// The non-nullable cast throws when the element is missing. `OrderedSdTags` lists
			// `EntryDate` only from V5 on.
			get => (System.DateTime) Element(SdTag.EntryDate);
			private set => SetValue(SdTag.EntryDate, value);
		}

		public decimal? YearsOfService
		{
			get =>  (decimal?) Element(SdTag.YearsOfService);
			private set => SetValue(SdTag.YearsOfService, value);
		}

		public System.DateTime? WithdrawalDate
		{
			get => (System.DateTime?) Element(SdTag.WithdrawalDate);
			private set => SetValue(SdTag.WithdrawalDate, value);
		}

		public string WorkplaceCanton
		{
			get => (string) Element(SdTag.WorkplaceCanton);
			private set => SetValue(SdTag.WorkplaceCanton, value);
		}

		public bool AgriculturalEmployee
		{
			// True when the element exists at all, whatever it contains. The setter adds or
			// removes it through `ToggleElement`.
			get => Element(SdTag.AgriculturalEmployee) is { };
			private set => ToggleElement(SdTag.AgriculturalEmployee, value);
		}

		public bool Apprentice
		{
			get => Element(SdTag.Apprentice) is { };
			private set => ToggleElement(SdTag.Apprentice, value);
		}

		public decimal? LeaveEntitlement
		{
			get => (decimal?) Element(SdTag.LeaveEntitlement);
			private set => SetValue(SdTag.LeaveEntitlement, value);
		}

		/// <summary>
		/// Yields zero or one date: the withdrawal date with its time part cut off. A withdrawal at
		/// 14:30 yields midnight of the same day, and a missing withdrawal yields an empty
		/// sequence.
		/// </summary>
		public System.Collections.Generic.IEnumerable<System.DateTime> ExitDates
		{
			get
			{
				if (WithdrawalDate is System.DateTime d)
					yield return d.Date;
			}
		}

		public override void AssertValid()
		{
			var _ = Version;
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Work;
			}
		}

		/// <summary>
		/// The child order depends on the version. From V5: WorkingTime, ActivityRate, EntryDate,
		/// WithdrawalDate, AgriculturalEmployee, LeaveEntitlement. Before V5, EntryDate is left
		/// out, YearsOfService comes after ActivityRate, WorkplaceCanton after WithdrawalDate, and
		/// Apprentice after AgriculturalEmployee.
		/// </summary>
		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.WorkingTime;
				yield return SdTag.ActivityRate;
				if (Version >= ElmVersion.V5)
					yield return SdTag.EntryDate;
				if (Version < ElmVersion.V5)
					yield return SdTag.YearsOfService;
				yield return SdTag.WithdrawalDate;
				if (Version < ElmVersion.V5)
					yield return SdTag.WorkplaceCanton;
				yield return SdTag.AgriculturalEmployee;
				if (Version < ElmVersion.V5)
					yield return SdTag.Apprentice;
				yield return SdTag.LeaveEntitlement;
			}
		}
	}

	/// <summary>
	/// Only fixes the accepted root tag and exposes no values of its own.
	/// </summary>
	public class WorkingTime : SwissdecData
	{
		public WorkingTime(XElement element) : base(element)
		{
		}

		public WorkingTime(XElement element, ElmVersion version) : base(element, version)
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.WorkingTime;
			}
		}
	}

	public class Address : SwissdecData
	{
		/// <summary>
		/// Builds a new `Address` element for the given version, then sets each line through the
		/// private setters in the same order that `OrderedSdTags` lists.
		/// </summary>
		public Address(ElmVersion version, string complementaryLine, string street, string postbox, string locality, string zipCode, string city, string country)
		: base(version, SdTag.Address)
		{
			this.ComplementaryLine = complementaryLine;
			this.Street = street;
			this.Postbox = postbox;
			this.Locality = locality;
			this.ZipCode = zipCode;
			this.City = city;
			this.Country = country;
		}

		public Address(XElement element) : base(element)
		{
		}

		public Address(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public string ComplementaryLine
		{
			get => (string) Element(SdTag.ComplementaryLine);
			private set => SetValue(SdTag.ComplementaryLine, value);
		}

		public string Street
		{
			get => (string) Element(SdTag.Street);
			private set => SetValue(SdTag.Street, value);
		}

		public string Postbox
		{
			get => (string) Element(SdTag.Postbox);
			private set => SetValue(SdTag.Postbox, value);
		}

		public string Locality
		{
			get => (string) Element(SdTag.Locality);
			private set => SetValue(SdTag.Locality, value);
		}

		public string ZipCode
		{
			get => (string) Element(SdTag.ZipCode);
			private set => SetValue(SdTag.ZipCode, value);
		}

		public string City
		{
			get => (string) Element(SdTag.City);
			private set => SetValue(SdTag.City, value);
		}

		public string Country
		{
			get => (string) Element(SdTag.Country);
			private set => SetValue(SdTag.Country, value);
		}

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Address;
			}
		}

		/// <summary>
		/// The declared child sequence, from the complementary line down to the country.
		/// </summary>
		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.ComplementaryLine;
				yield return SdTag.Street;
				yield return SdTag.Postbox;
				yield return SdTag.Locality;
				yield return SdTag.ZipCode;
				yield return SdTag.City;
				yield return SdTag.Country;
			}
		}
	}

	/// <summary>
	/// Entry point to one company's data. Each accessor wraps the matching child in a new typed
	/// wrapper per call, and returns null when the child is absent.
	/// </summary>
	public class Company : SwissdecData
	{
		public Company(XElement element) : base(element)
		{
		}

		public Company(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public CompanyDescription CompanyDescription
			=> Element(SdTag.CompanyDescription) is XElement e ? new CompanyDescription(e, Version) : null;

		public Persons Staff
			=> Element(SdTag.Staff) is XElement e ? new Persons(e, Version) : null;

		public Institutions Institutions
			=> Element(SdTag.Institutions) is XElement e ? new Institutions(e, Version) : null;

		public SalaryTotals SalaryTotals
			=> Element(SdTag.SalaryTotals) is XElement e ? new SalaryTotals(e, Version) : null;

		public SalaryCounters SalaryCounters
			=> Element(SdTag.SalaryCounters) is XElement e ? new SalaryCounters(e, Version) : null;

		public CompanyStatistic Statistic
			=> Element(SdTag.Statistic) is XElement e ? new CompanyStatistic(e, Version) : null;

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Company;
			}
		}
	}

	public class CompanyDescription : SwissdecData
	{
		public CompanyDescription(XElement element) : base(element)
		{
		}

		public CompanyDescription(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public CompanyName Name
			=> Element(SdTag.Name) is XElement e ? new CompanyName(e, Version) : null;

		public CompanyOwner Owner
			=> Element(SdTag.Owner) is XElement e ? new CompanyOwner(e, Version) : null;

		public Address Address
			=> Element(SdTag.Address) is XElement e ? new Address(e, Version) : null;

		public string UidEhra
			=> (string) Element(SdTag.UidEhra);

		public string UidBfs
			=> (string) Element(SdTag.UidBfs);

		/// <summary>
		/// A lazy query: each enumeration re-reads the `Workplace` children and creates new
		/// wrappers, so changes to the XML show up in later passes.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Workplace> Workplaces
			=> from e in Elements(SdTag.Workplace) select new Workplace(e, Version);

		public DelegateType Delegate
			=> Element(SdTag.Delegate) is XElement e ? new DelegateType(e, Version) : null;

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.CompanyDescription;
			}
		}
	}

	/// <summary>
	/// Accepts two root tags, `SdTag.Name` or `SdcTag.CompanyName`, so the same wrapper reads a
	/// company name in either form.
	/// </summary>
	public class CompanyName : SwissdecData
	{
		/// <summary>
		/// Creates a fresh element under the `SdcTag.CompanyName` root, then assigns the register
		/// name through the public setter.
		/// </summary>
		public CompanyName(ElmVersion version, string hrRcName = null, System.Collections.Generic.IEnumerable<string> complementaryLines = null) : base(version, SdcTag.CompanyName)
		{
			this.HrRcName = hrRcName;
			this.ComplementaryLines = complementaryLines;
		}

		public CompanyName(XElement element, string hrRcName = null, System.Collections.Generic.IEnumerable<string> complementaryLines = null) : base(element)
		{
			this.HrRcName = hrRcName;
			this.ComplementaryLines = complementaryLines;
		}

		public CompanyName(XElement element, ElmVersion version, string hrRcName = null, System.Collections.Generic.IEnumerable<string> complementaryLines = null) : base(element, version)
		{
			this.HrRcName = hrRcName;
			this.ComplementaryLines = complementaryLines;
		}

		public string HrRcName
		{
			get => (string) Element(SdTag.HrRcName);
			set => SetValue(SdTag.HrRcName, value);
		}

		public System.Collections.Generic.IEnumerable<string> ComplementaryLines
		{
			// Yields the text of every `ComplementaryLine` child in document order, or nothing
			// when there are none.
			get => from e in Elements(SdTag.ComplementaryLine) select (string) e;
			set
			{
				if (value is { })
					throw new System.NotImplementedException();
			}
		}

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Name;
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.CompanyName;
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.HrRcName;
				yield return SdTag.ComplementaryLine;
			}
		}
	}

	public class CompanyOwner : SwissdecData
	{
		public CompanyOwner(XElement element) : base(element)
		{
		}

		public CompanyOwner(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public string Firstname
			=> (string) Element(SdTag.FirstName);

		public string Lastname
			=> (string) Element(SdTag.LastName);

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Owner;
			}
		}
	}

	public class CompanyStatistic : SwissdecData
	{
		public CompanyStatistic(XElement element) : base(element)
		{
		}

		public CompanyStatistic(XElement element, ElmVersion version) : base(element, version)
		{
		}

		/// <summary>
		/// Built from the fixed `Statistic` domain with a null second argument, so it never depends
		/// on the element's content.
		/// </summary>
		public ReceiverId ReceiverId => new ReceiverId(DomainId, null);

		public DomainId DomainId => DomainId.Statistic;

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Statistic;
			}
		}
	}

	public class DelegateType : SwissdecData
	{
		public DelegateType(XElement element) : base(element)
		{
		}

		public DelegateType(XElement element, ElmVersion version) : base(element, version)
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Delegate;
			}
		}
	}

	/// <summary>
	/// Also enumerable itself: iterating it yields every institution instance of every kind, in the
	/// order set by `InstitutionSets`.
	/// </summary>
	public class Institutions : SwissdecData, System.Collections.Generic.IEnumerable<IInstitutionInstance>
	{
		public Institutions(XElement element) : base(element)
		{
		}

		public Institutions(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public System.Collections.Generic.IEnumerable<AhvAvsInstance> AhvAvs
			=> from e in Elements(SdTag.AhvAvs) select new AhvAvsInstance(e, Version);

		/// <summary>
		/// Before V5 this yields at most one instance, because only the first matching child is
		/// read. From V5 on it is always empty.
		/// </summary>
		public System.Collections.Generic.IEnumerable<SuvaInstance> UvgLaaSuva
		{
			get
			{
				if (Version >= ElmVersion.V5)
					yield break;
				if (Element(SdTag.UvgLaaSuva) is XElement e)
					yield return new SuvaInstance(e, Version);
			}
		}

		public System.Collections.Generic.IEnumerable<UvgLaaInstance> UvgLaa
			=> from e in Elements(SdTag.UvgLaa) select new UvgLaaInstance(e, Version);

		public System.Collections.Generic.IEnumerable<UvgzLaacInstance> UvgzLaac
			=> from e in Elements(SdTag.UvgzLaac) select new UvgzLaacInstance(e, Version);

		public System.Collections.Generic.IEnumerable<KtgAmcInstance> KtgAmc
			=> from e in Elements(SdTag.KtgAmc) select new KtgAmcInstance(e, Version);

		public System.Collections.Generic.IEnumerable<BvgLppInstance> BvgLpp
			=> from e in Elements(SdTag.BvgLpp) select new BvgLppInstance(e, Version);

		public System.Collections.Generic.IEnumerable<FakCafInstance> FakCaf
			=> from e in Elements(SdTag.FakCaf) select new FakCafInstance(e, Version);

		/// <summary>
		/// The throw happens as soon as the property is read before V5, not when it is enumerated.
		/// Callers must therefore check the version before touching it.
		/// </summary>
		public System.Collections.Generic.IEnumerable<TaxAtSourceInstance> TaxAtSource
			=> Version < ElmVersion.V5
				? throw PropertyNotAvailableException(SdTag.TaxAtSource)
				: from e in Elements(SdTag.TaxAtSource) select new TaxAtSourceInstance(e, Version);

		/// <summary>
		/// Flattens only the insurance lists, so tax-at-source entries are never included here.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IInsuranceInstance> Insurances
			=> from xS in InsuranceSets from x in xS select x;

		public System.Collections.Generic.IEnumerable<IInstitutionInstance> GetInstitutions(IReceiverReference receiverReference)
		{
			return GetInstitutionsByReference(receiverReference.ReferenceId);
		}

		public System.Collections.Generic.IEnumerable<IInstitutionInstance> GetInstitutions(IReceiverState receiverState)
		{
			return GetInstitutionsByReference(receiverState.ReferenceId);
		}

		public System.Collections.Generic.IEnumerable<IInstitutionInstance> GetInstitutions(IReceiverConsumer receiverConsumer)
		{
			return GetInstitutionsByInstance(receiverConsumer.InstanceId);
		}

		/// <summary>
		/// Filters the full flattened list by `ReceiverId` equality. The query is lazy, so it runs
		/// again on each enumeration.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IInstitutionInstance> GetInstitutionsByReference(ReceiverId referenceId)
		{
			return from institution in All where institution.ReferenceId == referenceId select institution;
		}

		public System.Collections.Generic.IEnumerable<IInstitutionInstance> GetInstitutionsByInstance(ReceiverId instanceId)
		{
			return from institution in All where institution.InstanceId == instanceId select institution;
		}

		public override void AssertValid()
		{
			var _ = Version;
		}

		/// <summary>
		/// Gives the same sequence as `All`, rebuilt from the XML on each call.
		/// </summary>
		public System.Collections.Generic.IEnumerator<IInstitutionInstance> GetEnumerator()
		{
			return All.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Institutions;
			}
		}

		/// <summary>
		/// Adds `TaxAtSource` only from V5 on. Its getter would throw for older versions, so this
		/// check keeps plain enumeration of `Institutions` from failing on pre-V5 data.
		/// </summary>
		private System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<IInstitutionInstance>> InstitutionSets
		{
			get
			{
				foreach (var x in InsuranceSets)
				{
					yield return x;
				}

				if (Version >= ElmVersion.V5)
					yield return TaxAtSource;
			}
		}

		/// <summary>
		/// Fixed order: AhvAvs, UvgLaa, UvgzLaac, KtgAmc, BvgLpp, FakCaf, and, before V5, the
		/// single SUVA entry last.
		/// </summary>
		private System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<IInsuranceInstance>> InsuranceSets
		{
			get
			{
				yield return AhvAvs;
				yield return UvgLaa;
				yield return UvgzLaac;
				yield return KtgAmc;
				yield return BvgLpp;
				yield return FakCaf;
				if (Version < ElmVersion.V5)
					yield return UvgLaaSuva;
			}
		}

		/// <summary>
		/// Concatenates the sets in order. For example, two AhvAvs entries and one BvgLpp entry in
		/// a V5 document come out as AhvAvs, AhvAvs, BvgLpp, followed by any tax-at-source entries.
		/// </summary>
		private System.Collections.Generic.IEnumerable<IInstitutionInstance> All
			=> from xS in InstitutionSets from x in xS select x;
	}

	/// <summary>
	/// Holds one count per salary kind. `Update` derives these counts from a list of salaries.
	/// </summary>
	public class SalaryCounters : SwissdecData
	{
		public SalaryCounters(XElement element) : base(element)
		{
		}

		public SalaryCounters(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public int? NumberOfAhvAvsSalaryTags
		{
			get => (int?) Element(SdTag.NumberOfAhvAvsSalaryTags);
			private set => SetValue(SdTag.NumberOfAhvAvsSalaryTags, value);
		}

		public int? NumberOfUvgLaaSalaryTags
		{
			get => (int?) Element(SdTag.NumberOfUvgLaaSalaryTags);
			private set => SetValue(SdTag.NumberOfUvgLaaSalaryTags, value);
		}

		public int? NumberOfUvgzLaacSalaryTags
		{
			get => (int?) Element(SdTag.NumberOfUvgzLaacSalaryTags);
			private set => SetValue(SdTag.NumberOfUvgzLaacSalaryTags, value);
		}

		public int? NumberOfKtgAmcSalaryTags
		{
			get => (int?) Element(SdTag.NumberOfKtgAmcSalaryTags);
			private set => SetValue(SdTag.NumberOfKtgAmcSalaryTags, value);
		}

		public int? NumberOfBvgLppSalaryTags
		{
			get => (int?) Element(SdTag.NumberOfBvgLppSalaryTags);
			private set => SetValue(SdTag.NumberOfBvgLppSalaryTags, value);
		}

		public int? NumberOfFakCafSalaryTags
		{
			get => (int?) Element(SdTag.NumberOfFakCafSalaryTags);
			private set => SetValue(SdTag.NumberOfFakCafSalaryTags, value);
		}

		public int? NumberOfTaxAnnuityTags
		{
			get => (int?) Element(SdTag.NumberOfTaxAnnuityTags);
			private set => SetValue(SdTag.NumberOfTaxAnnuityTags, value);
		}

		public int? NumberOfTaxSalaryTags
		{
			get => (int?) Element(SdTag.NumberOfTaxSalaryTags);
			private set => SetValue(SdTag.NumberOfTaxSalaryTags, value);
		}

		public int? NumberOfStatisticSalaryTags
		{
			get => (int?) Element(SdTag.NumberOfStatisticSalaryTags);
			private set => SetValue(SdTag.NumberOfStatisticSalaryTags, value);
		}

		public int? NumberOfTaxAtSourceSalaryTags
		{
			get => (int?) Element(SdTag.NumberOfTaxAtSourceSalaryTags);
			private set => SetValue(SdTag.NumberOfTaxAtSourceSalaryTags, value);
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SalaryCounters;
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.NumberOfAhvAvsSalaryTags;
				yield return SdTag.NumberOfUvgLaaSalaryTags;
				yield return SdTag.NumberOfUvgzLaacSalaryTags;
				yield return SdTag.NumberOfKtgAmcSalaryTags;
				yield return SdTag.NumberOfBvgLppSalaryTags;
				yield return SdTag.NumberOfFakCafSalaryTags;
				yield return SdTag.NumberOfTaxAnnuityTags;
				yield return SdTag.NumberOfTaxSalaryTags;
				yield return SdTag.NumberOfStatisticSalaryTags;
				yield return SdTag.NumberOfTaxAtSourceSalaryTags;
			}
		}

		/// <summary>
		/// A per-version cache of the filtered salary-to-counter map. It is filled lazily by
		/// `GetSalaryToCounterTagsMap` and shared by all instances.
		/// </summary>
		private static readonly System.Collections.Generic.IDictionary<ElmVersion, System.Collections.Generic.IDictionary<SdTag, SdTag>> versionedSalaryToCounterTagsMap
			= new System.Collections.Generic.Dictionary<ElmVersion, System.Collections.Generic.IDictionary<SdTag, SdTag>>();

		/// <summary>
		/// Maps each salary root tag to the counter tag that stores how many salaries of that kind
		/// exist. It is filtered per version before use.
		/// </summary>
		private static readonly System.Collections.Generic.IDictionary<SdTag, SdTag> unversionedSalaryToCounterTagsMap
			= new System.Collections.Generic.Dictionary<SdTag, SdTag>
		{
			{
				SdTag.AhvAvsSalary, SdTag.NumberOfAhvAvsSalaryTags
			}, {
				SdTag.UvgLaaSalary, SdTag.NumberOfUvgLaaSalaryTags
			}, {
				SdTag.UvgzLaacSalary, SdTag.NumberOfUvgzLaacSalaryTags
			}, {
				SdTag.KtgAmcSalary, SdTag.NumberOfKtgAmcSalaryTags
			}, {
				SdTag.BvgLppSalary, SdTag.NumberOfBvgLppSalaryTags
			}, {
				SdTag.FakCafSalary, SdTag.NumberOfFakCafSalaryTags
			}, {
				SdTag.TaxAtSourceSalary, SdTag.NumberOfTaxAtSourceSalaryTags
			}, {
				SdTag.TaxAnnuity, SdTag.NumberOfTaxAnnuityTags
			}, {
				SdTag.TaxSalary, SdTag.NumberOfTaxSalaryTags
			}, {
				SdTag.StatisticSalary, SdTag.NumberOfStatisticSalaryTags
			}
		};

		/// <summary>
		/// Counts the salaries whose root tag is in this version's map and writes one value per
		/// mapped counter tag. Two `AhvAvsSalary` entries, one `TaxSalary` entry and one unmapped
		/// entry give 2, 1, and 0 for every other mapped counter. Counter tags dropped by the
		/// version filter are not written at all.
		/// </summary>
		internal void Update(System.Collections.Generic.IEnumerable<ISalary> salaries)
		{
			var tagsMap = GetSalaryToCounterTagsMap(Version);
			// Unmapped salary kinds are filtered out first, so the increment below never indexes a
			// missing key.
			var salariesOfCounter = salaries.Where(salary => tagsMap.ContainsKey(salary.RootSdTag));
			// Every mapped kind is seeded with zero, so counters with no matching salaries are
			// still written as 0 rather than being skipped.
			var counts = tagsMap.Keys.ToDictionary(tag => tag, _ => 0);
			foreach (var salary in salariesOfCounter)
			{
				counts[salary.RootSdTag]++;
			}
			foreach (var sourceTag in tagsMap.Keys)
			{
				var targetTag = tagsMap[sourceTag];
				SetValue(targetTag, counts[sourceTag]);
			}
		}

		private static System.Collections.Generic.IDictionary<SdTag, SdTag> GetSalaryToCounterTagsMap(ElmVersion version)
		{
			// The cache is a plain Dictionary shared by all instances, so it is read and written
			// under its lock.
			lock (versionedSalaryToCounterTagsMap)
			{
				if (!versionedSalaryToCounterTagsMap.TryGetValue(version, out var versioned))
				{
					// Keeps only the salary tags that exist in the given version. The result is
					// computed once per version, and later calls return the same dictionary
					// instance, which callers only read.
					versioned = unversionedSalaryToCounterTagsMap
						.Where(kv => kv.Key.HasVersion(version))
						.ToDictionary(kv => kv.Key, kv => kv.Value);

					versionedSalaryToCounterTagsMap[version] = versioned;
				}
				return versioned;
			}
		}
	}

	/// <summary>
	/// Only fixes the accepted root tag for each workplace entry listed by
	/// `CompanyDescription.Workplaces`.
	/// </summary>
	public class Workplace : SwissdecData
	{
		public Workplace(XElement element) : base(element)
		{
		}

		public Workplace(XElement element, ElmVersion version) : base(element, version)
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Workplace;
			}
		}
	}
}
