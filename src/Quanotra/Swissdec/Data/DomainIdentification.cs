/*
 * Groups receiver identifications under a Domain element, with one optional child slot for each of
 * AhvAvs, UvgLaa, UvgzLaac, KtgAmc, BvgLpp, FakCaf, TaxAtSource, Tax and Statistic. When built
 * from a single identification, the constructor stores it in the slot chosen by its DomainId. When
 * built from XML, the slots are read lazily. Each getter builds a fresh wrapper over its child
 * element on every call, so the collection views re-read the XML each time they are enumerated.
 * The Insurances, Institutions, Offices and All views build on one another and drop absent slots.
 * Below V4, only the BvgLpp slot is reachable through them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class DomainIdentification : SwissdecData
	{
		public DomainIdentification(IReceiverIdentification customerIdentification)
			: base(customerIdentification.Version, SdcTag.Domain)
		{
			// Each case casts with as, so an identification whose runtime type does not match its
			// DomainId passes null on to the setter. Any DomainId other than the nine listed
			// throws NotImplementedException.
			switch (customerIdentification.DomainId)
			{
				case DomainId d when d == DomainId.AhvAvs:
					AhvAvsIdentification = customerIdentification as AhvAvsIdentification;
					break;
				case DomainId d when d == DomainId.UvgLaa:
					UvgLaaIdentification = customerIdentification as UvgLaaIdentification;
					break;
				case DomainId d when d == DomainId.UvgzLaac:
					UvgzLaacIdentification = customerIdentification as UvgzLaacIdentification;
					break;
				case DomainId d when d == DomainId.KtgAmc:
					KtgAmcIdentification = customerIdentification as KtgAmcIdentification;
					break;
				case DomainId d when d == DomainId.BvgLpp:
					BvgLppIdentification = customerIdentification as IBvgLppIdentification;
					break;
				case DomainId d when d == DomainId.FakCaf:
					FakCafIdentification = customerIdentification as FakCafIdentification;
					break;
				case DomainId d when d == DomainId.TaxAtSource:
					TaxAtSourceIdentification = customerIdentification as TaxAtSourceIdentification;
					break;
				case DomainId d when d == DomainId.Tax:
					TaxIdentification = customerIdentification as TaxIdentification;
					break;
				case DomainId d when d == DomainId.Statistic:
					StatisticIdentification = customerIdentification as StatisticIdentification;
					break;
				default:
					throw new System.NotImplementedException();
			}
		}

		public DomainIdentification(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public AhvAvsIdentification AhvAvsIdentification
		{
			get
			{
				var element = Element(SdcTag.AhvAvsIdentification);
				if (element == null)
				{
					return null;
				}
				return new AhvAvsIdentification(element, Version);
			}
			private set
			{
				SetElement(SdcTag.AhvAvsIdentification, value);
			}
		}

		public UvgLaaIdentification UvgLaaIdentification
		{
			get
			{
				var element = Element(SdcTag.UvgLaaIdentification);
				if (element == null)
				{
					return null;
				}
				return new UvgLaaIdentification(element, Version);
			}
			private set
			{
				SetElement(SdcTag.UvgLaaIdentification, value);
			}
		}

		public UvgzLaacIdentification UvgzLaacIdentification
		{
			get
			{
				var element = Element(SdcTag.UvgzLaacIdentification);
				if (element == null)
				{
					return null;
				}
				return new UvgzLaacIdentification(element, Version);
			}
			private set
			{
				SetElement(SdcTag.UvgzLaacIdentification, value);
			}
		}

		public KtgAmcIdentification KtgAmcIdentification
		{
			get
			{
				var element = Element(SdcTag.KtgAmcIdentification);
				if (element == null)
				{
					return null;
				}
				return new KtgAmcIdentification(element, Version);
			}
			private set
			{
				SetElement(SdcTag.KtgAmcIdentification, value);
			}
		}

		/// <summary>
		/// This slot is typed as the interface. The getter builds its wrapper through
		/// BvgLppIdentification.Create, and the setter stores the value's Root element and skips
		/// null instead of passing it on.
		/// </summary>
		public IBvgLppIdentification BvgLppIdentification
		{
			get
			{
				var element = Element(SdcTag.BvgLppIdentification);
				if (element == null)
				{
					return null;
				}
				return Data.BvgLppIdentification.Create(element, Version);
			}
			private set
			{
				if (value != null)
				{
					SetElement(SdcTag.BvgLppIdentification, value.Root);
				}
			}
		}

		public FakCafIdentification FakCafIdentification
		{
			get
			{
				var element = Element(SdcTag.FakCafIdentification);
				if (element == null)
				{
					return null;
				}
				return new FakCafIdentification(element, Version);
			}
			private set
			{
				SetElement(SdcTag.FakCafIdentification, value);
			}
		}

		public TaxAtSourceIdentification TaxAtSourceIdentification
		{
			get
			{
				var element = Element(SdcTag.TaxAtSourceIdentification);
				if (element == null)
				{
					return null;
				}
				return new TaxAtSourceIdentification(element, Version);
			}
			private set
			{
				SetElement(SdcTag.TaxAtSourceIdentification, value);
			}
		}

		public TaxIdentification TaxIdentification
		{
			get
			{
				var element = Element(SdcTag.TaxIdentification);
				if (element == null)
				{
					return null;
				}
				return new TaxIdentification(element, Version);
			}
			private set
			{
				SetElement(SdcTag.TaxIdentification, value);
			}
		}

		public StatisticIdentification StatisticIdentification
		{
			get
			{
				var element = Element(SdcTag.StatisticIdentification);
				if (element == null)
				{
					return null;
				}
				return new StatisticIdentification(element, Version);
			}
			private set
			{
				SetElement(SdcTag.StatisticIdentification, value);
			}
		}

		/// <summary>
		/// The nulls come from slots whose element is missing; filtering them here leaves only
		/// identifications that are actually present.
		/// </summary>
		public IEnumerable<IInsuranceIdentification> Insurances
		{
			get
			{
				return InsurancesHelper.Where(x => x != null);
			}
		}

		public IEnumerable<IInstitutionIdentification> Institutions
		{
			get
			{
				return InstitutionsHelper.Where(x => x != null);
			}
		}

		public IEnumerable<IOfficeIdentification> Offices
		{
			get
			{
				return OfficesHelper.Where(x => x != null);
			}
		}

		public IEnumerable<IReceiverIdentification> All
		{
			get
			{
				return AllHelper.Where(x => x != null);
			}
		}

		/// <summary>
		/// Enumerable.Single throws InvalidOperationException unless exactly one slot is filled.
		/// For example, a Domain holding both a Tax and a Statistic child throws here.
		/// </summary>
		public IReceiverIdentification Single
		{
			get
			{
				return All.Single();
			}
		}


		/// <summary>
		/// Below V4 only BvgLppIdentification is listed. From V4 the sequence is AhvAvs, UvgLaa,
		/// UvgzLaac, KtgAmc, BvgLpp, FakCaf, Tax, Statistic, TaxAtSource, which is not the order
		/// the helper views enumerate in.
		/// </summary>
		protected override IEnumerable<SdcTag> OrderedSdcTags
		{
			get
			{
				if (Version >= ElmVersion.V4)
				{
					yield return SdcTag.AhvAvsIdentification;
					yield return SdcTag.UvgLaaIdentification;
					yield return SdcTag.UvgzLaacIdentification;
					yield return SdcTag.KtgAmcIdentification;
				}
				
				yield return SdcTag.BvgLppIdentification;

				if (Version >= ElmVersion.V4)
				{
					yield return SdcTag.FakCafIdentification;
					yield return SdcTag.TaxIdentification;
					yield return SdcTag.StatisticIdentification;
					yield return SdcTag.TaxAtSourceIdentification;
				}
			}
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.Domain;
			}
		}

		/// <summary>
		/// BvgLpp comes first and is the only insurance below V4; from V4 the five other insurance
		/// slots follow it. Absent slots yield null here and are filtered out by the public views.
		/// </summary>
		private IEnumerable<IInsuranceIdentification> InsurancesHelper
		{
			get
			{
				yield return BvgLppIdentification;

				if (Version >= ElmVersion.V4)
				{
					yield return AhvAvsIdentification;
					yield return UvgLaaIdentification;
					yield return UvgzLaacIdentification;
					yield return KtgAmcIdentification;
					yield return FakCafIdentification;
				}
			}
		}

		/// <summary>
		/// Every insurance is also an institution. TaxAtSource is the one institution that is not
		/// an insurance, and it is added only from V4.
		/// </summary>
		private IEnumerable<IInstitutionIdentification> InstitutionsHelper
		{
			get
			{
				foreach (var i in InsurancesHelper)
				{
					yield return i;
				}

				if (Version >= ElmVersion.V4)
				{
					yield return TaxAtSourceIdentification;
				}
			}
		}

		/// <summary>
		/// This is empty below V4, so Offices is then always empty.
		/// </summary>
		private IEnumerable<IOfficeIdentification> OfficesHelper
		{
			get
			{
				if (Version >= ElmVersion.V4)
				{
					yield return TaxIdentification;
					yield return StatisticIdentification;
				}
			}
		}

		/// <summary>
		/// Institutions come first, then offices. Example: a V4 Domain holding only TaxAtSource and
		/// Tax children enumerates nine entries here (seven nulls plus those two), and All yields
		/// TaxAtSource, then Tax.
		/// </summary>
		private IEnumerable<IReceiverIdentification> AllHelper
		{
			get
			{
				return InstitutionsHelper.AsEnumerable<IReceiverIdentification>().Concat(OfficesHelper);
			}
		}
	}
}
