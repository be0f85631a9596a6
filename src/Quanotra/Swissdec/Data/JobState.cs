/*
 * Wraps a job state element and turns its children into typed receiver states, in the way
 * Addressees does for references. The six insurance kinds form InsuranceSets, InstitutionSets adds
 * tax-at-source states from V4 on, and Offices appends every Tax state and the one Statistic
 * state. All joins institutions and offices. Enumeration hides states whose Ignored is set, while
 * GetReceiverStates and the indexer see every state. Each access rebuilds the wrappers from the
 * current XML.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  public class JobState : SwissdecData, IEnumerable<IReceiverState>
  {
    public JobState(XElement element) : base(element)
    {

    }

    public JobState(XElement element, ElmVersion version) : base(element, version)
    {

    }

    public IEnumerable<AhvAvsState> AhvAvsStates => from e in Elements(SdcTag.AhvAvs)
                                                    select new AhvAvsState(e, Version);

    public IEnumerable<UvgLaaState> UvgLaaStates => from e in Elements(SdcTag.UvgLaa)
                                                    select new UvgLaaState(e, Version);

    public IEnumerable<UvgzLaacState> UvgzLaacStates => from e in Elements(SdcTag.UvgzLaac)
                                                        select new UvgzLaacState(e, Version);

    public IEnumerable<KtgAmcState> KtgAmcStates => from e in Elements(SdcTag.KtgAmc)
                                                    select new KtgAmcState(e, Version);

    public IEnumerable<BvgLppState> BvgLppStates => from e in Elements(SdcTag.BvgLpp)
                                                    select new BvgLppState(e, Version);

    public IEnumerable<FakCafState> FakCafStates => from e in Elements(SdcTag.FakCaf)
                                                    select new FakCafState(e, Version);

    public IEnumerable<TaxAtSourceState> TaxAtSourceStates => from e in Elements(SdcTag.TaxAtSource)
                                                              select new TaxAtSourceState(e, Version);

    /// <summary>
    /// Unlike the single Tax reference in Addressees, every Tax child becomes a state here.
    /// </summary>
    public IEnumerable<TaxState> TaxStates => from e in Elements(SdcTag.Tax)
                                              select new TaxState(e, Version);

    /// <summary>
    /// Yields exactly one item, which is null when the job state has no Statistic child; callers of
    /// this property get that null, and OfficeStates filters it out.
    /// </summary>
    public IEnumerable<StatisticState> StatisticStates
    {
      get
      {
        yield return Statistic;
      }
    }

    private StatisticState Statistic
    {
      get
      {
        XElement e = Element(SdcTag.Statistic);
        if (e != null)
        {
          return new StatisticState(e, Version);
        }
        else
        {
          return null;
        }
      }
    }


    public IEnumerable<IInsuranceState> InsuranceStates => from x in InsuranceSets
                                                           from e in x
                                                           select e;

    public IEnumerable<IInstitutionState> InstitutionStates => from x in this.InstitutionSets
                                                               from e in x
                                                               select e;

    /// <summary>
    /// Dropping the possible null Statistic entry leaves the Tax states plus at most one Statistic
    /// state.
    /// </summary>
    public IEnumerable<IOfficeState> OfficeStates => from x in Offices
                                                     where x != null
                                                     select x;

    /// <summary>
    /// Matches through GetReceiverStates, so ignored states are included; returns null for no match
    /// and throws InvalidOperationException for more than one.
    /// </summary>
    public IReceiverState this[ReceiverId referenceId] => GetReceiverStates(referenceId).SingleOrDefault();

    #region IEnumerable<IReceiverState> members

    /// <summary>
    /// Only states whose Ignored is null are enumerated, so this can yield fewer states than All
    /// holds.
    /// </summary>
    public IEnumerator<IReceiverState> GetEnumerator() => All.Where(state => state.Ignored == null).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    #endregion IEnumerable<IReceiverState> members

    /// <summary>
    /// Compares with ReceiverId's == operator rather than the strict or loose comparers that
    /// Addressees.Get offers.
    /// </summary>
    public IEnumerable<IReceiverState> GetReceiverStates(ReceiverId referenceId) => All.Where(receiver => receiver.ReferenceId == referenceId);

    /// <summary>
    /// Institutions come first, then offices; enumeration and lookups return states in this order.
    /// </summary>
    private IEnumerable<IReceiverState> All => InstitutionStates.AsEnumerable<IReceiverState>()
      .Concat(OfficeStates);

    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.JobState;
      }
    }

    #region
    private IEnumerable<IEnumerable<IInsuranceState>> InsuranceSets
    {
      get
      {
        yield return this.AhvAvsStates;
        yield return this.UvgLaaStates;
        yield return this.UvgzLaacStates;
        yield return this.KtgAmcStates;
        yield return this.BvgLppStates;
        yield return this.FakCafStates;
        yield break;
      }
    }

    private IEnumerable<IEnumerable<IInstitutionState>> InstitutionSets
    {
      get
      {
        foreach (var x in InsuranceSets)
        {
          yield return x;
        }

        // Tax-at-source states count as institutions only from V4; before that they are left out
        // of All.
        if (Version >= ElmVersion.V4)
        {
          yield return TaxAtSourceStates;
        }
        yield break;
      }
    }

    private IEnumerable<IOfficeState> Offices
    {
      get
      {
        return this.TaxStates.AsEnumerable<IOfficeState>()
          .Concat(StatisticStates);
      }
    }
    #endregion
  }

}
