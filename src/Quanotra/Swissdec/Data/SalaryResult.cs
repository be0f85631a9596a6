/*
 * Reads the top-level salary result, which holds one child per receiver, and forwards every status
 * query to the single receiver present. Each receiver getter builds a typed wrapper from its child
 * element. The helper iterators group these into insurances, institutions (insurances plus
 * TaxAtSource) and offices (Statistic), and All joins institutions with offices. Every receiver
 * except BvgLpp throws for V3 or earlier, so the helpers touch those receivers only when Version
 * is above V3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class SalaryResult : SwissdecData, IResultStatusChoice
	{
		public SalaryResult(System.Xml.Linq.XElement element) : base(element)
		{
		}

		public SalaryResult(System.Xml.Linq.XElement element, ElmVersion version) : base(element, version)
		{
		}

		/// <summary>
		/// All.Single() throws InvalidOperationException when no receiver child is present or when
		/// more than one is. For example, a V3 document holding only a BvgLpp child yields that
		/// BvgLpp result. Every call rebuilds the wrappers.
		/// </summary>
		public IReceiverSalaryResult Value => All.Single();

		public IResultNotSupported NotSupported => Value.NotSupported;

		public ICompletionReleaseIsMissing CompletionReleaseIsMissing => Value.CompletionReleaseIsMissing;

		public IResultProcessing Processing => Value.Processing;

		public IResultError Error => Value.Error;

		public IResultSuccess Success => Value.Success;

		public IResultStatus Status => Value.Status;

		/// <summary>
		/// Checks the receiver's status properties directly, in the order Success, Processing,
		/// CompletionReleaseIsMissing, NotSupported, Error, rather than through Status. So when
		/// Success and Processing are both present this returns Success, whereas Status would throw
		/// from Single().
		/// </summary>
		public ReceiverStateKind ReceiverStateKind
		{
			get
			{
				var v = Value;
				return
					v.Success != null ? ReceiverStateKind.Success :
					v.Processing != null ? ReceiverStateKind.Processing :
					v.CompletionReleaseIsMissing != null ? ReceiverStateKind.CompletionReleaseIsMissing :
					v.NotSupported != null ? ReceiverStateKind.NotSupported :
					v.Error != null ? ReceiverStateKind.Error :
					throw new NotImplementedException("Data.SalaryResult.StatusKind");
			}
		}

		public INotifications Warning => Value.Warning;

		public INotifications Info => Value.Info;

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.SalaryResult; } }

		/// <summary>
		/// Lists the receiver child tags in this sequence for the base class.
		/// </summary>
		protected override IEnumerable<SdcTag> OrderedSdcTags
		{
			get
			{
				yield return SdcTag.AhvAvs;
				yield return SdcTag.UvgLaa;
				yield return SdcTag.UvgzLaac;
				yield return SdcTag.KtgAmc;
				yield return SdcTag.BvgLpp;
				yield return SdcTag.FakCaf;
				yield return SdcTag.Statistic;
				yield return SdcTag.TaxAtSource;
			}
		}

		/// <summary>
		/// For V3 or earlier this throws the exception built by PropertyNotAvailableException;
		/// otherwise it returns a new wrapper, or null when the child is absent. Every other
		/// receiver getter except BvgLpp follows the same pattern.
		/// </summary>
		private AhvAvsSalaryResult AhvAvs =>
			Version <= ElmVersion.V3 ? throw PropertyNotAvailableException(SdcTag.AhvAvs) :
			Element(SdcTag.AhvAvs) is XElement e ? new AhvAvsSalaryResult(e, Version) :
			null;

		private UvgLaaSalaryResult UvgLaa =>
			Version <= ElmVersion.V3 ? throw PropertyNotAvailableException(SdcTag.UvgLaa) :
			Element(SdcTag.UvgLaa) is XElement e ? new UvgLaaSalaryResult(e, Version) :
			null;

		private UvgzLaacSalaryResult UvgzLaac =>
			Version <= ElmVersion.V3 ? throw PropertyNotAvailableException(SdcTag.UvgzLaac) :
			Element(SdcTag.UvgzLaac) is XElement e ? new UvgzLaacSalaryResult(e, Version) :
			null;

		private KtgAmcSalaryResult KtgAmc =>
			Version <= ElmVersion.V3 ? throw PropertyNotAvailableException(SdcTag.KtgAmc) :
			Element(SdcTag.KtgAmc) is XElement e ? new KtgAmcSalaryResult(e, Version) :
			null;

		/// <summary>
		/// There is no version guard, so this child is read for any version.
		/// </summary>
		private BvgLppSalaryResult BvgLpp =>
			Element(SdcTag.BvgLpp) is XElement e ? new BvgLppSalaryResult(e, Version) :
			null; // BvgLpp is still supported in v4

		private FakCafSalaryResult FakCaf =>
			Version <= ElmVersion.V3 ? throw PropertyNotAvailableException(SdcTag.FakCaf) :
			Element(SdcTag.FakCaf) is XElement e ? new FakCafSalaryResult(e, Version) :
			null;

		private StatisticSalaryResult Statistic =>
			Version <= ElmVersion.V3 ? throw PropertyNotAvailableException(SdcTag.Statistic) :
			Element(SdcTag.Statistic) is XElement e ? new StatisticSalaryResult(e, Version) :
			null;

		private TaxAtSourceSalaryResult TaxAtSource =>
			Version <= ElmVersion.V3 ? throw PropertyNotAvailableException(SdcTag.TaxAtSource) :
			Element(SdcTag.TaxAtSource) is XElement e ? new TaxAtSourceSalaryResult(e, Version) :
			null;


		/// <summary>
		/// Each filtered view drops absent receivers, which the helpers yield as null.
		/// </summary>
		private IEnumerable<IInsuranceSalaryResult> Insurances => InsurancesHelper.Where(x => x != null);
		private IEnumerable<IInstitutionSalaryResult> Institutions => InstitutionsHelper.Where(x => x != null);
		private IEnumerable<IOfficeSalaryResult> Offices => OfficesHelper.Where(x => x != null);
		private IEnumerable<IReceiverSalaryResult> All => AllHelper.Where(x => x != null);

		/// <summary>
		/// BvgLpp is yielded for any version. The version test keeps the throwing getters from
		/// being touched on V3 or earlier.
		/// </summary>
		private IEnumerable<IInsuranceSalaryResult> InsurancesHelper
		{
			get
			{
				yield return BvgLpp;

				if (Version > ElmVersion.V3)
				{
					yield return AhvAvs;
					yield return UvgLaa;
					yield return UvgzLaac ;
					yield return KtgAmc;
					yield return FakCaf;
				}
			}
		}

		private IEnumerable<IInstitutionSalaryResult> InstitutionsHelper
		{
			get
			{
				// This walks the unfiltered helper, so nulls pass through here and are removed
				// later by the filtered views.
				foreach (var insurance in InsurancesHelper) yield return insurance;

				if (Version > ElmVersion.V3)
				{
					yield return TaxAtSource;
				}
			}
		}

		private IEnumerable<IOfficeSalaryResult> OfficesHelper
		{
			get
			{
				if (Version > ElmVersion.V3)
				{
					yield return Statistic;
				}
			}
		}

		/// <summary>
		/// Institutions come first, then offices. Nulls are still present here and are dropped by
		/// All.
		/// </summary>
		private IEnumerable<IReceiverSalaryResult> AllHelper
		{
			get
			{
				return
					InstitutionsHelper.AsEnumerable<IReceiverSalaryResult>().Concat(
					OfficesHelper);
			}
		}
	}
}
