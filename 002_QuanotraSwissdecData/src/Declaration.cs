using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class SocialInsuranceIdentification : SwissdecData
	{
		public SocialInsuranceIdentification(XElement element) : base(element)
		{
		}

		public SocialInsuranceIdentification(XElement element, ElmVersion version) : base(element, version)
		{
		}

		/// <summary>
		/// From version 5.0 on this is always null. Below that, the direct element wins, with the
		/// nested AHV/AVS block as the fallback.
		/// </summary>
		public string AhvAvsNumber
			=> Version < ElmVersion.Version50
				? (string) Element(SdTag.SdtIdNoAvsAhv) ?? this.SvAsAhvAvsNumber?.AhvAvsNumber
				: null;

		/// <summary>
		/// Unlike AhvAvsNumber this is not gated by version, but the nested fallback only exists
		/// below version 5.0.
		/// </summary>
		public string SvAsNumber
			=> (string) Element(SdTag.SdtIdNoAvsAhvSvk)
			?? this.SvAsAhvAvsNumber?.SvAsNumber;

		/// <summary>
		/// Presence of the element is the only signal; its content is not read.
		/// </summary>
		public bool Unknown
			=> Element(SdTag.SdtIdNoUnknown) != null;

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SdtIdNoData;
			}
		}

		/// <summary>
		/// Returns null from version 5.0 on and whenever the nested element is missing, so callers
		/// must use ?.
		/// </summary>
		private SvAsAhvAvsNumber SvAsAhvAvsNumber
			=> Version < ElmVersion.Version50
				? Element(SdTag.AhvAIdNo) is XElement ahvAvs
					? new SvAsAhvAvsNumber(ahvAvs, Version)
					: null
				: null;
	}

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
			get => (string) Element(SdTag.SdtIdNoAvsAhvSvk);
			private set => SetValue(SdTag.SdtIdNoAvsAhvSvk, value);
		}

		public string AhvAvsNumber
		{
			get => (string) Element(SdTag.SdtIdNoAvsAhv);
			private set => SetValue(SdTag.SdtIdNoAvsAhv, value);
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.AhvAIdNo;
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.SdtIdNoAvsAhvSvk;
				yield return SdTag.SdtIdNoAvsAhv;
			}
		}
	}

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
			get => Element(SdTag.SdtWorkWorkTime) is XElement e ? new WorkingTime(e, Version) : null;
			private set => SetElement(SdTag.SdtWorkWorkTime, value);
		}

		public decimal? ActivityRate
		{
			get => (decimal?) Element(SdTag.SdtWorkPercent);
			private set => SetValue(SdTag.SdtWorkPercent, value);
		}

		public System.DateTime EntryDate
		{
			// The cast is not nullable, so a missing begin-date element throws instead of
			// returning a default date.
			get => (System.DateTime) Element(SdTag.SdtWorkBeginDate);
			private set => SetValue(SdTag.SdtWorkBeginDate, value);
		}

		public decimal? YearsOfService
		{
			get =>  (decimal?) Element(SdTag.SdtWorkSeniority);
			private set => SetValue(SdTag.SdtWorkSeniority, value);
		}

		public System.DateTime? WithdrawalDate
		{
			get => (System.DateTime?) Element(SdTag.SdtWorkEndDate);
			private set => SetValue(SdTag.SdtWorkEndDate, value);
		}

		public string WorkplaceCanton
		{
			get => (string) Element(SdTag.SdtWorkPlaceCanton);
			private set => SetValue(SdTag.SdtWorkPlaceCanton, value);
		}

		public bool AgriculturalEmployee
		{
			// True whenever the element exists, whatever its content. The setter adds or removes
			// the element.
			get => Element(SdTag.SdtWorkAgriEmployee) is { };
			private set => ToggleElement(SdTag.SdtWorkAgriEmployee, value);
		}

		public bool Apprentice
		{
			get => Element(SdTag.SdtWorkApprentice) is { };
			private set => ToggleElement(SdTag.SdtWorkApprentice, value);
		}

		public decimal? LeaveEntitlement
		{
			get => (decimal?) Element(SdTag.SdtWorkVacationRights);
			private set => SetValue(SdTag.SdtWorkVacationRights, value);
		}

		/// <summary>
		/// Yields zero or one date, with the time of day removed.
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
				yield return SdTag.SdtWorkEmploymentPath;
			}
		}

		/// <summary>
		/// The tags are version dependent. BeginDate is written only from version 5.0 on;
		/// Seniority, PlaceCanton and Apprentice only below it. The order here is the element order
		/// in the XML.
		/// </summary>
		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.SdtWorkWorkTime;
				yield return SdTag.SdtWorkPercent;
				if (Version >= ElmVersion.Version50)
					yield return SdTag.SdtWorkBeginDate;
				if (Version < ElmVersion.Version50)
					yield return SdTag.SdtWorkSeniority;
				yield return SdTag.SdtWorkEndDate;
				if (Version < ElmVersion.Version50)
					yield return SdTag.SdtWorkPlaceCanton;
				yield return SdTag.SdtWorkAgriEmployee;
				if (Version < ElmVersion.Version50)
					yield return SdTag.SdtWorkApprentice;
				yield return SdTag.SdtWorkVacationRights;
			}
		}
	}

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
				yield return SdTag.SdtWorkWorkTime;
			}
		}
	}

	public class Address : SwissdecData
	{
		/// <summary>
		/// Builds a new address element under the given version. Each setter places its value using
		/// the order in OrderedSdTags.
		/// </summary>
		public Address(ElmVersion version, string complementaryLine, string street, string postbox, string locality, string zipCode, string city, string country)
		: base(version, SdTag.SdtCompCb)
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
			get => (string) Element(SdTag.SdtCompCbComplementLine);
			private set => SetValue(SdTag.SdtCompCbComplementLine, value);
		}

		public string Street
		{
			get => (string) Element(SdTag.SdtCompCbStreet);
			private set => SetValue(SdTag.SdtCompCbStreet, value);
		}

		public string Postbox
		{
			get => (string) Element(SdTag.SdtCompCbPostbox);
			private set => SetValue(SdTag.SdtCompCbPostbox, value);
		}

		public string Locality
		{
			get => (string) Element(SdTag.SdtCompCbLocality);
			private set => SetValue(SdTag.SdtCompCbLocality, value);
		}

		public string ZipCode
		{
			get => (string) Element(SdTag.SdtCompCbZipcode);
			private set => SetValue(SdTag.SdtCompCbZipcode, value);
		}

		public string City
		{
			get => (string) Element(SdTag.SdtCompCbWpName);
			private set => SetValue(SdTag.SdtCompCbWpName, value);
		}

		public string Country
		{
			get => (string) Element(SdTag.SdtCompCbCountry);
			private set => SetValue(SdTag.SdtCompCbCountry, value);
		}

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SdtCompCb;
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.SdtCompCbComplementLine;
				yield return SdTag.SdtCompCbStreet;
				yield return SdTag.SdtCompCbPostbox;
				yield return SdTag.SdtCompCbLocality;
				yield return SdTag.SdtCompCbZipcode;
				yield return SdTag.SdtCompCbWpName;
				yield return SdTag.SdtCompCbCountry;
			}
		}
	}

	public class Company : SwissdecData
	{
		public Company(XElement element) : base(element)
		{
		}

		public Company(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public CompanyDescription CompanyDescription
			=> Element(SdTag.SdtCmpEmployer) is XElement e ? new CompanyDescription(e, Version) : null;

		public Persons Staff
			=> Element(SdTag.SdtSalSalaryRecipientGr) is XElement e ? new Persons(e, Version) : null;

		public Institutions Institutions
			=> Element(SdTag.SdtInsIndustCommunities) is XElement e ? new Institutions(e, Version) : null;

		public SalaryTotals SalaryTotals
			=> Element(SdTag.SdtSalTotals) is XElement e ? new SalaryTotals(e, Version) : null;

		public SalaryCounters SalaryCounters
			=> Element(SdTag.SdtSalCounters) is XElement e ? new SalaryCounters(e, Version) : null;

		public CompanyStatistic Statistic
			=> Element(SdTag.SdtStatisticData) is XElement e ? new CompanyStatistic(e, Version) : null;

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SdtSalEmploymentContribution;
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
			=> Element(SdTag.SdtCmpName) is XElement e ? new CompanyName(e, Version) : null;

		public CompanyOwner Owner
			=> Element(SdTag.SdtCmpOwnerIndModify) is XElement e ? new CompanyOwner(e, Version) : null;

		public Address Address
			=> Element(SdTag.SdtCompCb) is XElement e ? new Address(e, Version) : null;

		public string UidEhra
			=> (string) Element(SdTag.SdtCmpIdNumber1);

		public string UidBfs
			=> (string) Element(SdTag.SdtCmpIdNumber2);

		public System.Collections.Generic.IEnumerable<Workplace> Workplaces
			=> from e in Elements(SdTag.SdtCmpWorkPlace) select new Workplace(e, Version);

		public DelegateType Delegate
			=> Element(SdTag.SdtCmpAppendix) is XElement e ? new DelegateType(e, Version) : null;

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SdtCmpEmployer;
			}
		}
	}

	public class CompanyName : SwissdecData
	{
		public CompanyName(ElmVersion version, string hrRcName = null, System.Collections.Generic.IEnumerable<string> complementaryLines = null) : base(version, SdcTag.StmName)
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
			get => (string) Element(SdTag.SdtCmpName1);
			set => SetValue(SdTag.SdtCmpName1, value);
		}

		public System.Collections.Generic.IEnumerable<string> ComplementaryLines
		{
			get => from e in Elements(SdTag.SdtCompCbComplementLine) select (string) e;
			// Setting null is accepted and does nothing, so the constructors can pass the default.
			// Any non-null value throws.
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
				yield return SdTag.SdtCmpName;
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.StmName;
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.SdtCmpName1;
				yield return SdTag.SdtCompCbComplementLine;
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
			=> (string) Element(SdTag.SdtPrsFirstName);

		public string Lastname
			=> (string) Element(SdTag.SdtPrsLastName);

		public override void AssertValid()
		{
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SdtCmpOwnerIndModify;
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
		/// The second argument is null, so the id carries only the statistic domain.
		/// </summary>
		public ReceiverId ReceiverId => new ReceiverId(DomainId, null);

		public DomainId DomainId => DomainId.Statistic;

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SdtStatisticData;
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
				yield return SdTag.SdtCmpAppendix;
			}
		}
	}

	public class Institutions : SwissdecData, System.Collections.Generic.IEnumerable<IInstitutionInstance>
	{
		public Institutions(XElement element) : base(element)
		{
		}

		public Institutions(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public System.Collections.Generic.IEnumerable<AhvAvsInstance> AhvAvs
			=> from e in Elements(SdTag.SdtInsAhvAvsData) select new AhvAvsInstance(e, Version);

		/// <summary>
		/// Yields at most one instance, because only the first SUVA element is read. From version
		/// 5.0 on it is always empty.
		/// </summary>
		public System.Collections.Generic.IEnumerable<SuvaInstance> UvgLaaSuva
		{
			get
			{
				if (Version >= ElmVersion.Version50)
					yield break;
				if (Element(SdTag.SdtInsUvgSuvaData) is XElement e)
					yield return new SuvaInstance(e, Version);
			}
		}

		public System.Collections.Generic.IEnumerable<UvgLaaInstance> UvgLaa
			=> from e in Elements(SdTag.SdtInsUvgData) select new UvgLaaInstance(e, Version);

		public System.Collections.Generic.IEnumerable<UvgzLaacInstance> UvgzLaac
			=> from e in Elements(SdTag.SdtInsUvgzData) select new UvgzLaacInstance(e, Version);

		public System.Collections.Generic.IEnumerable<KtgAmcInstance> KtgAmc
			=> from e in Elements(SdTag.SdtInsKtgData) select new KtgAmcInstance(e, Version);

		public System.Collections.Generic.IEnumerable<BvgLppInstance> BvgLpp
			=> from e in Elements(SdTag.SdtInsBvgData) select new BvgLppInstance(e, Version);

		public System.Collections.Generic.IEnumerable<FakCafInstance> FakCaf
			=> from e in Elements(SdTag.SdtInsFamAllowanceFundData) select new FakCafInstance(e, Version);

		/// <summary>
		/// Below version 5.0 this throws as soon as the property is read, not when it is
		/// enumerated, so callers must check Version first.
		/// </summary>
		public System.Collections.Generic.IEnumerable<TaxAtSourceInstance> TaxAtSource
			=> Version < ElmVersion.Version50
				? throw PropertyNotAvailableException(SdTag.SdtInsTaxAtSourceData)
				: from e in Elements(SdTag.SdtInsTaxAtSourceData) select new TaxAtSourceInstance(e, Version);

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

		/// <summary>
		/// Consumers are matched by instance id, while references and states are matched by
		/// reference id.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IInstitutionInstance> GetInstitutions(IReceiverConsumer receiverConsumer)
		{
			return GetInstitutionsByInstance(receiverConsumer.InstanceId);
		}

		/// <summary>
		/// Compares ReceiverId with ==, so matching depends on how ReceiverId defines equality.
		/// When nothing matches, the result is an empty sequence and no exception is thrown.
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
				yield return SdTag.SdtInsIndustCommunities;
			}
		}

		/// <summary>
		/// Insurances first, then tax at source only from version 5.0 on. The guard matters because
		/// TaxAtSource throws below version 5.0.
		/// </summary>
		private System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<IInstitutionInstance>> InstitutionSets
		{
			get
			{
				foreach (var x in InsuranceSets)
				{
					yield return x;
				}

				if (Version >= ElmVersion.Version50)
					yield return TaxAtSource;
			}
		}

		/// <summary>
		/// The order of this list sets the enumeration order of Insurances, All and the enumerator.
		/// From version 5.0 on, the SUVA set is left out, which matches UvgLaaSuva yielding nothing
		/// there.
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
				if (Version < ElmVersion.Version50)
					yield return UvgLaaSuva;
			}
		}

		private System.Collections.Generic.IEnumerable<IInstitutionInstance> All
			=> from xS in InstitutionSets from x in xS select x;
	}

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
			get => (int?) Element(SdTag.SdtSalTotalSalAhvNo);
			private set => SetValue(SdTag.SdtSalTotalSalAhvNo, value);
		}

		public int? NumberOfUvgLaaSalaryTags
		{
			get => (int?) Element(SdTag.SdtSalTotalSalUvgNo);
			private set => SetValue(SdTag.SdtSalTotalSalUvgNo, value);
		}

		public int? NumberOfUvgzLaacSalaryTags
		{
			get => (int?) Element(SdTag.SdtSalTotalSalUvgZNo);
			private set => SetValue(SdTag.SdtSalTotalSalUvgZNo, value);
		}

		public int? NumberOfKtgAmcSalaryTags
		{
			get => (int?) Element(SdTag.SdtSalTotalSalKtgNo);
			private set => SetValue(SdTag.SdtSalTotalSalKtgNo, value);
		}

		public int? NumberOfBvgLppSalaryTags
		{
			get => (int?) Element(SdTag.SdtSalTotalSalBvgNo);
			private set => SetValue(SdTag.SdtSalTotalSalBvgNo, value);
		}

		public int? NumberOfFakCafSalaryTags
		{
			get => (int?) Element(SdTag.SdtSalTotalSalFakNo);
			private set => SetValue(SdTag.SdtSalTotalSalFakNo, value);
		}

		public int? NumberOfTaxAnnuityTags
		{
			get => (int?) Element(SdTag.SdtSalTotalSalQstMonthNo);
			private set => SetValue(SdTag.SdtSalTotalSalQstMonthNo, value);
		}

		public int? NumberOfTaxSalaryTags
		{
			get => (int?) Element(SdTag.SdtSalTotalSalQstNo);
			private set => SetValue(SdTag.SdtSalTotalSalQstNo, value);
		}

		public int? NumberOfStatisticSalaryTags
		{
			get => (int?) Element(SdTag.SdtSalTotalSalStatisticsNo);
			private set => SetValue(SdTag.SdtSalTotalSalStatisticsNo, value);
		}

		public int? NumberOfTaxAtSourceSalaryTags
		{
			get => (int?) Element(SdTag.SdtSalTotalSalTaxAtSourceNo);
			private set => SetValue(SdTag.SdtSalTotalSalTaxAtSourceNo, value);
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.SdtSalCounters;
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.SdtSalTotalSalAhvNo;
				yield return SdTag.SdtSalTotalSalUvgNo;
				yield return SdTag.SdtSalTotalSalUvgZNo;
				yield return SdTag.SdtSalTotalSalKtgNo;
				yield return SdTag.SdtSalTotalSalBvgNo;
				yield return SdTag.SdtSalTotalSalFakNo;
				yield return SdTag.SdtSalTotalSalQstMonthNo;
				yield return SdTag.SdtSalTotalSalQstNo;
				yield return SdTag.SdtSalTotalSalStatisticsNo;
				yield return SdTag.SdtSalTotalSalTaxAtSourceNo;
			}
		}

		/// <summary>
		/// Filled lazily by GetSalaryToCounterTagsMap, one entry per ElmVersion that has been asked
		/// for.
		/// </summary>
		private static readonly System.Collections.Generic.IDictionary<ElmVersion, System.Collections.Generic.IDictionary<SdTag, SdTag>> versionedSalaryToCounterTagsMap
			= new System.Collections.Generic.Dictionary<ElmVersion, System.Collections.Generic.IDictionary<SdTag, SdTag>>();

		/// <summary>
		/// Maps each salary root tag to the counter tag that holds how many such salaries exist.
		/// Keys must be unique, and two salary tags may not share one counter, or Update would
		/// overwrite one count with the other.
		/// </summary>
		private static readonly System.Collections.Generic.IDictionary<SdTag, SdTag> unversionedSalaryToCounterTagsMap
			= new System.Collections.Generic.Dictionary<SdTag, SdTag>
		{
			{
				SdTag.SdtSalAhvContribution, SdTag.SdtSalTotalSalAhvNo
			}, {
				SdTag.SdtSalUvgContribution, SdTag.SdtSalTotalSalUvgNo
			}, {
				SdTag.SdtSalUvgzContribution, SdTag.SdtSalTotalSalUvgZNo
			}, {
				SdTag.SdtSalKtgContribution, SdTag.SdtSalTotalSalKtgNo
			}, {
				SdTag.SdtSalBvgContribution, SdTag.SdtSalTotalSalBvgNo
			}, {
				SdTag.SdtSalFamAllowanceContribution, SdTag.SdtSalTotalSalFakNo
			}, {
				SdTag.SdtSalTaxAtSourceSalary, SdTag.SdtSalTotalSalTaxAtSourceNo
			}, {
				SdTag.SdtSalTaxAnnuity, SdTag.SdtSalTotalSalQstMonthNo
			}, {
				SdTag.SdtSalTaxCounter, SdTag.SdtSalTotalSalQstNo
			}, {
				SdTag.SdtSalStatistic, SdTag.SdtSalTotalSalStatisticsNo
			}
		};

		/// <summary>
		/// Recomputes every counter from scratch for the salaries passed in, so earlier counter
		/// values are overwritten rather than added to. Salaries whose root tag has no counter in
		/// this version are ignored.
		/// </summary>
		internal void Update(System.Collections.Generic.IEnumerable<ISalary> salaries)
		{
			var tagsMap = GetSalaryToCounterTagsMap(Version);
			var salariesOfCounter = salaries.Where(salary => tagsMap.ContainsKey(salary.RootSdTag));
			// Seeding every mapped tag with zero makes counters with no matching salary be written
			// as 0 instead of being left unset. With two AHV salaries and one BVG salary, the AHV
			// counter becomes 2, BVG 1, and all other mapped counters 0.
			var counts = tagsMap.Keys.ToDictionary(tag => tag, _ => 0);
			foreach (var salary in salariesOfCounter)
			{
				counts[salary.RootSdTag]++;
			}
			// Writes go through SetValue, which is keyed by counter tag, so the write order here
			// does not decide the element order; OrderedSdTags does.
			foreach (var sourceTag in tagsMap.Keys)
			{
				var targetTag = tagsMap[sourceTag];
				SetValue(targetTag, counts[sourceTag]);
			}
		}

		/// <summary>
		/// Filters the full salary-to-counter map down to the salary tags that exist in the given
		/// version, and caches the result per version. Later calls return the same dictionary
		/// instance.
		/// </summary>
		private static System.Collections.Generic.IDictionary<SdTag, SdTag> GetSalaryToCounterTagsMap(ElmVersion version)
		{
			// The cache is a plain Dictionary shared by all instances. Concurrent first calls for
			// the same version may both build the map, and the write on the last line is not
			// synchronised.
			if (!versionedSalaryToCounterTagsMap.TryGetValue(version, out var versioned))
			{
				versioned = unversionedSalaryToCounterTagsMap
					.Where(kv => kv.Key.HasVersion(version))
					.ToDictionary(kv => kv.Key, kv => kv.Value);

				versionedSalaryToCounterTagsMap[version] = versioned;
			}
			return versioned;
		}
	}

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
				yield return SdTag.SdtCmpWorkPlace;
			}
		}
	}
}
