/*
 * Wraps an addressees element and turns its child elements into typed receiver references, each
 * built on demand and given this object's Version. Six insurance kinds make up InsuranceSets,
 * InstitutionSets adds tax-at-source references only from V4 on, and OfficesHelper supplies the
 * Tax and Statistic references. All joins institutions and offices, and both enumeration and the
 * lookups by ReceiverId run over that combined sequence. Nothing is cached, so each access reads
 * the current XML again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Represents the &lt;sd-c:Addressees&gt; element. This class describes
  /// the receivers of a <see cref="Job"/>, which are either institutions or offices.
  /// </summary>
  public class Addressees : SwissdecData, IEnumerable<IReceiverReference>
  {

    public Addressees(XElement element) : base(element)
    {

    }

    public Addressees(XElement element, ElmVersion version) : base(element, version)
    {

    }

    /// <summary>
    /// The query creates its wrappers lazily, so each enumeration yields new AhvAvsReference
    /// objects over the same elements; the other collection properties below work the same way.
    /// </summary>
    public IEnumerable<AhvAvsReference> AhvAvs => from e in Elements(SdcTag.AhvAvs)
                                                  select new AhvAvsReference(e, this.Version);

    public IEnumerable<UvgLaaReference> UvgLaa => from e in Elements(SdcTag.UvgLaa)
                                                  select new UvgLaaReference(e, this.Version);

    public IEnumerable<UvgzLaacReference> UvgzLaac => from e in Elements(SdcTag.UvgzLaac)
                                                      select new UvgzLaacReference(e, this.Version);

    public IEnumerable<KtgAmcReference> KtgAmc => from e in Elements(SdcTag.KtgAmc)
                                                  select new KtgAmcReference(e, this.Version);

    public IEnumerable<BvgLppReference> BvgLpp => from e in Elements(SdcTag.BvgLpp)
                                                  select new BvgLppReference(e, this.Version);

    public IEnumerable<FakCafReference> FakCaf => from e in Elements(SdcTag.FakCaf)
                                                  select new FakCafReference(e, this.Version);

    public IEnumerable<TaxAtSourceReference> TaxAtSource => from e in Elements(SdcTag.TaxAtSource)
                                                            select new TaxAtSourceReference(e, this.Version);

    /// <summary>
    /// Returns null when no Tax child exists; OfficesHelper passes that null on and Offices removes
    /// it.
    /// </summary>
    public TaxReference Tax
    {
      get
      {
        XElement e = Element(SdcTag.Tax);
        if (e != null)
        {
          return new TaxReference(e, this.Version);
        }
        else
        {
          return null;
        }
      }
    }

    public StatisticReference Statistic
    {
      get
      {
        XElement e = Element(SdcTag.Statistic);
        if (e != null)
        {
          return new StatisticReference(e, this.Version);
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Flattens the six insurance sets in this fixed order: AhvAvs, UvgLaa, UvgzLaac, KtgAmc,
    /// BvgLpp, FakCaf. TaxAtSource is not part of this list.
    /// </summary>
    public IEnumerable<IInsuranceReference> Insurances => from x in InsuranceSets
                                                          from e in x
                                                          select e;

    /// <summary>
    /// Holds the same six sets, followed by TaxAtSource for V4 and later; below V4, TaxAtSource
    /// children are left out here and so also from enumeration and lookups.
    /// </summary>
    public IEnumerable<IInstitutionReference> Institutions => from x in InstitutionSets
                                                              from e in x
                                                              select e;

    /// <summary>
    /// OfficesHelper yields two items, Tax then Statistic, and either may be null; this filter
    /// leaves zero to two offices.
    /// </summary>
    public IEnumerable<IOfficeReference> Offices => from x in OfficesHelper
                                                    where x != null
                                                    select x;

    /// <summary>
    /// Uses strict matching; SingleOrDefault returns null when nothing matches and throws
    /// InvalidOperationException when more than one receiver has the id.
    /// </summary>
    public IReceiverReference this[ReceiverId refrenceId] => Get(refrenceId, true).SingleOrDefault();

    private IEnumerable<IReceiverReference> All => Institutions.AsEnumerable<IReceiverReference>()
      .Concat(Offices);

    /// <summary>
    /// Returns every receiver whose ReferenceId matches, in enumeration order; strict selects
    /// ReceiverIdComparer.Strict and false selects Loose.
    /// </summary>
    public IEnumerable<IReceiverReference> Get(ReceiverId referenceId, bool strict)
    {
      IReceiverIdComparer comparer = strict ? ReceiverIdComparer.Strict : ReceiverIdComparer.Loose;
      return All.Where(state => comparer.Equals(state.ReferenceId, referenceId));
    }

    #region SwissdecData Members

    public override void AssertValid()
    {
    }

    #endregion SwissdecData Members

    #region IEnumerable Members

    public IEnumerator<IReceiverReference> GetEnumerator() => this.All.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    #endregion IEnumerable Members

    #region properties

    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.Addressees;
      }
    }

    #endregion properties

    /// <summary>
    /// The order here sets the order in which insurances are enumerated.
    /// </summary>
    private IEnumerable<IEnumerable<IInsuranceReference>> InsuranceSets
    {
      get
      {
        yield return this.AhvAvs;
        yield return this.UvgLaa;
        yield return this.UvgzLaac;
        yield return this.KtgAmc;
        yield return this.BvgLpp;
        yield return this.FakCaf;
        yield break;
      }
    }

    private IEnumerable<IEnumerable<IInstitutionReference>> InstitutionSets
    {
      get
      {
        foreach (var x in InsuranceSets)
        {
          yield return x;
        }

        if (Version >= ElmVersion.V4)
        {
          yield return TaxAtSource;
        }
      }
    }

    private IEnumerable<IOfficeReference> OfficesHelper
    {
      get
      {
        yield return Tax;
        yield return Statistic;
        yield break;
      }
    }

  }

}
