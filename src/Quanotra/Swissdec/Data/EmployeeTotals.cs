/*
 * Wraps the per-institution salary totals blocks and groups them. Each of the seven totals classes
 * pairs a fixed DomainId with its element's InstitutionIdRef attribute to form a ReferenceId.
 * SalaryTotals builds wrappers for its child elements lazily, one sequence per domain. It then
 * flattens them into an insurance view and an institution view, and the members of each view
 * depend on Version. Enumerating a SalaryTotals yields the institution view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

#pragma warning disable 1591

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Unlike the other totals classes, this one derives from AhvAvsTotalsConsumer instead of
    /// SwissdecData directly.
    /// </summary>
    public sealed class AhvAvsTotals : AhvAvsTotalsConsumer, IInsuranceTotals
    {
        public AhvAvsTotals(XElement element) : base(element) { }

        public AhvAvsTotals(XElement element, ElmVersion version) : base(element, version) { }

        /// <summary>
        /// Recomputed on every read from the fixed AhvAvs domain and the element's InstitutionIdRef
        /// attribute text; the same pattern repeats in every totals class here.
        /// </summary>
        public ReceiverId ReferenceId => new ReceiverId(this.DomainId, InstitutionIdRef);

        public DomainId DomainId => DomainId.AhvAvs;

        public override void AssertValid() { }

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.AhvAvsTotals; }
        }

        private string InstitutionIdRef => (string)Attribute(SdAttribute.InstitutionIdRef);
    }

    public sealed class BvgLppTotals : SwissdecData, IInsuranceTotals
    {
        public BvgLppTotals(XElement element) : base(element) { }

        public BvgLppTotals(XElement element, ElmVersion version) : base(element, version) { }

        public override void AssertValid() { }
        
        public ReceiverId ReferenceId => new ReceiverId(this.DomainId, InstitutionIdRef);

        public DomainId DomainId => DomainId.BvgLpp;

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.BvgLppTotals; }
        }

        private string InstitutionIdRef => (string)Attribute(SdAttribute.InstitutionIdRef);
    }

    public sealed class FakCafTotals : SwissdecData, IInsuranceTotals
    {
        public FakCafTotals(XElement element) : base(element) { }

        public FakCafTotals(XElement element, ElmVersion version) : base(element, version) { }

        public override void AssertValid() { }
        
        public ReceiverId ReferenceId => new ReceiverId(this.DomainId, InstitutionIdRef);

        public DomainId DomainId => DomainId.FakCaf;

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.FakCafTotals; }
        }

        private string InstitutionIdRef => (string)Attribute(SdAttribute.InstitutionIdRef);
    }

    public sealed class KtgAmcTotals : SwissdecData, IInsuranceTotals
    {
        public KtgAmcTotals(XElement element) : base(element) { }

        public KtgAmcTotals(XElement element, ElmVersion version) : base(element, version) { }

        public override void AssertValid() { }

        public ReceiverId ReferenceId => new ReceiverId(this.DomainId, InstitutionIdRef);

        public DomainId DomainId => DomainId.KtgAmc;

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.KtgAmcTotals; }
        }

        private string InstitutionIdRef => (string)Attribute(SdAttribute.InstitutionIdRef);
    }

    /// <summary>
    /// Implements IEnumerable&lt;IInstitutionTotals&gt;, so a foreach over a SalaryTotals walks
    /// InstitutionTotals in its fixed domain order.
    /// </summary>
    public class SalaryTotals : SwissdecData, IEnumerable<IInstitutionTotals>
    {
        public SalaryTotals(XElement element) : base(element) { }

        public SalaryTotals(XElement element, ElmVersion version) : base(element, version) { }

        /// <summary>
        /// Each domain property is a deferred query. Every enumeration re-reads the matching child
        /// elements and creates new wrappers carrying this instance's Version, so wrapper identity
        /// is not kept between reads.
        /// </summary>
        public IEnumerable<AhvAvsTotals> AhvAvsTotals =>
            Elements(SdTag.AhvAvsTotals)
                .Select(e => new AhvAvsTotals(e, Version));

        public IEnumerable<UvgLaaTotals> UvgLaaTotals =>
            Elements(SdTag.UvgLaaTotals)
                .Select(e => new UvgLaaTotals(e, Version));

        public IEnumerable<UvgzLaacTotals> UvgzLaacTotals =>
            Elements(SdTag.UvgzLaacTotals)
                .Select(e => new UvgzLaacTotals(e, Version));

        public IEnumerable<KtgAmcTotals> KtgAmcTotals =>
            Elements(SdTag.KtgAmcTotals)
                .Select(e => new KtgAmcTotals(e, Version));

        public IEnumerable<BvgLppTotals> BvgLppTotals =>
            Elements(SdTag.BvgLppTotals)
                .Select(e => new BvgLppTotals(e, Version));

        public IEnumerable<FakCafTotals> FakCafTotals =>
            Elements(SdTag.FakCafTotals)
                .Select(e => new FakCafTotals(e, Version));

        public IEnumerable<TaxAtSourceTotals> TaxAtSourceTotals =>
            Elements(SdTag.TaxAtSourceTotals)
                .Select(e => new TaxAtSourceTotals(e, Version));

        /// <summary>
        /// Flattens InsuranceTotalsSets in its fixed domain order; a domain with no elements
        /// contributes nothing and does not produce a null entry.
        /// </summary>
        public IEnumerable<IInsuranceTotals> InsuranceTotals => InsuranceTotalsSets.SelectMany(x => x);

        /// <summary>
        /// Same flattening over InstitutionTotalsSets, so its first items are exactly those of
        /// InsuranceTotals, followed by any tax-at-source totals.
        /// </summary>
        public IEnumerable<IInstitutionTotals> InstitutionTotals => InstitutionTotalsSets.SelectMany(x => x);

        public override void AssertValid()
        {
            ElmVersion version = Version;
        }

        /// <summary>
        /// Enumeration goes through All, which is InstitutionTotals, so tax-at-source totals are
        /// included only when Version is V4 or later.
        /// </summary>
        public IEnumerator<IInstitutionTotals> GetEnumerator() => All.GetEnumerator();

        System.Collections.IEnumerator
            System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.SalaryTotals; }
        }

        private IEnumerable<IInstitutionTotals> All => InstitutionTotals;

        private IEnumerable<IEnumerable<IInsuranceTotals>> InsuranceTotalsSets
        {
            get
            {
                // The order here sets the order of InsuranceTotals, InstitutionTotals and
                // enumeration: AhvAvs, UvgLaa, UvgzLaac, KtgAmc, BvgLpp, FakCaf.
                yield return AhvAvsTotals;
                yield return UvgLaaTotals;
                yield return UvgzLaacTotals;
                yield return KtgAmcTotals;
                // BvgLpp totals count only from V4 on. In a V3 document with one AhvAvsTotals and
                // one BvgLppTotals element, InsuranceTotals yields only the AhvAvs wrapper, though
                // the BvgLppTotals property still returns the other one.
                if(Version >= ElmVersion.V4)
                    yield return BvgLppTotals;
                yield return FakCafTotals;
            }
        }

        private IEnumerable<IEnumerable<IInstitutionTotals>> InstitutionTotalsSets
        {
            get
            {
                // Reuses the insurance sets, so every insurance total is also an institution
                // total. Tax-at-source totals are appended after them, and only from V4 on.
                foreach(var x in InsuranceTotalsSets)
                    yield return x;
                if(Version >= ElmVersion.V4)
                    yield return TaxAtSourceTotals;
            }
        }
    }


    /// <summary>
    /// Implements IInstitutionTotals but not IInsuranceTotals. It therefore cannot be placed in
    /// InsuranceTotalsSets, whose element type is IInsuranceTotals, and appears only among
    /// institution totals.
    /// </summary>
    public sealed class TaxAtSourceTotals : TaxAtSourceTotalsConsumer, IInstitutionTotals
    {
        public TaxAtSourceTotals(XElement element) : base(element) { }

        public TaxAtSourceTotals(XElement element, ElmVersion version) : base(element, version) { }

        public DomainId DomainId => DomainId.TaxAtSource;

        /// <summary>
        /// Built like the insurance totals' ReferenceId, from the TaxAtSource domain and the
        /// InstitutionIdRef attribute.
        /// </summary>
        public ReceiverId ReferenceId => new ReceiverId(this.DomainId, InstitutionIdRef);

        public override void AssertValid() { }

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.TaxAtSourceTotals; }
        }

        private string InstitutionIdRef => (string)Attribute(SdAttribute.InstitutionIdRef);
    }

    /// <summary>
    /// Accident insurance totals wrapper; it follows the same pattern as the other IInsuranceTotals
    /// classes, and only its DomainId and root tag differ.
    /// </summary>
    public sealed class UvgLaaTotals : SwissdecData, IInsuranceTotals
    {
        public UvgLaaTotals(XElement element) : base(element) { }

        public UvgLaaTotals(XElement element, ElmVersion version) : base(element, version) { }

        public override void AssertValid() { }
        
        public ReceiverId ReferenceId => new ReceiverId(this.DomainId, InstitutionIdRef);

        public DomainId DomainId => DomainId.UvgLaa;

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.UvgLaaTotals; }
        }

        private string InstitutionIdRef => (string)Attribute(SdAttribute.InstitutionIdRef);
    }

    /// <summary>
    /// Same pattern again, with the UvgzLaac domain and a UvgzLaacTotals root.
    /// </summary>
    public sealed class UvgzLaacTotals : SwissdecData, IInsuranceTotals
    {
        public UvgzLaacTotals(XElement element) : base(element) { }

        public UvgzLaacTotals(XElement element, ElmVersion version) : base(element, version) { }

        public override void AssertValid() { }

        public ReceiverId ReferenceId => new ReceiverId(this.DomainId, InstitutionIdRef);

        public DomainId DomainId => DomainId.UvgzLaac;

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.UvgzLaacTotals; }
        }

        private string InstitutionIdRef => (string)Attribute(SdAttribute.InstitutionIdRef);
    }
}

#pragma warning restore 1591
