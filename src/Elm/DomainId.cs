/*
 * Wraps an SdTag as a record naming one administration domain, with static instances for the known
 * kinds. Text is read as an enum name first and as a tag name second. Version-dependent lists
 * decide whether a domain counts as an insurance, an institution or an office. Record equality
 * compares Kind, so a parsed or newly built DomainId matches the static instances in the Contains
 * checks below.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Alririo;
using Alririo.ComponentModel;
using Quanotra.Swissdec;

namespace Elm
{
  /// <summary>
  /// Represent an administration's domain. A domain can be an insurance (e.g. AhvAvs) or an office (e.g. Tax).
  /// 
  /// It is noteworthy that the Statistic domain used to be an office in ELM 3.0 and up until ELM 4.0.
  /// With ELM 5.0 we changed their status to an institution.
  /// </summary>
  public sealed record DomainId :
    IComparable<DomainId>
  {
    public static readonly DomainId Unknown = new DomainId(SdTag.UnknownDomain);

    public static readonly DomainId AhvAvs = new DomainId(SdTag.AhvAvs);

    public static readonly DomainId FakCaf = new DomainId(SdTag.FakCaf);

    public static readonly DomainId UvgLaa = new DomainId(SdTag.UvgLaa);

    public static readonly DomainId UvgzLaac = new DomainId(SdTag.UvgzLaac);

    public static readonly DomainId KtgAmc = new DomainId(SdTag.KtgAmc);

    public static readonly DomainId BvgLpp = new DomainId(SdTag.BvgLpp);

    public static readonly DomainId TaxAtSource = new DomainId(SdTag.TaxAtSource);

    public static readonly DomainId TaxCrossborder = new DomainId(SdTag.TaxCrossborder);

    public static readonly DomainId Tax = new DomainId(SdTag.Tax);

    public static readonly DomainId Statistic = new DomainId(SdTag.Statistic);

    public DomainId(SdTag Kind) => this.Kind = Kind;

    public SdTag Kind { get; init; }

    public static implicit operator SdTag(DomainId source)
    {
      return source.Kind;
    }

    public static DomainId Parse(string value)
    {
      return TryParse(value) ?? throw new FormatException("Domain ID bad format");
    }

    /// <summary>
    /// Returns null for null, blank or unmatched text instead of throwing. Enum.TryParse runs first
    /// and ignores case. Only when it fails is the text looked up as a tag name, and that result is
    /// used unless the lookup reports a null tag.
    /// </summary>
    public static DomainId TryParse(string value)
    {
      if (string.IsNullOrWhiteSpace(value) == false)
      {
        if (Enum.TryParse<SdTag>(value, ignoreCase: true, out var sdTag))
        {
          return new DomainId(sdTag);
        }

        var rtag = RTag.TagOrDefault<SdTag>(TagName.Get(value));

        if (rtag.IsNull == false)
        {
          return new DomainId((SdTag) rtag);
        }
      }

      return null;
    }

    public static IEnumerable<DomainId> Insurances
    {
      get
      {
        yield return DomainId.AhvAvs;
        yield return DomainId.FakCaf;
        yield return DomainId.UvgLaa;
        yield return DomainId.UvgzLaac;
        yield return DomainId.KtgAmc;
        yield return DomainId.BvgLpp;
      }
    }

    /// <summary>
    /// Yields the six insurances, then TaxAtSource, and from V5 on also TaxCrossborder and
    /// Statistic; Unknown is never listed.
    /// </summary>
    public static IEnumerable<DomainId> GetInstitutions(ElmVersion version)
    {
      foreach (var insurance in Insurances)
      {
        yield return insurance;
      }
      yield return DomainId.TaxAtSource;

      if (version >= ElmVersion.V5)
      {
        yield return DomainId.TaxCrossborder;
        yield return DomainId.Statistic;
      }
    }

    /// <summary>
    /// Statistic appears here only below V5, the reverse of GetInstitutions, so for any version it
    /// is in exactly one of the two lists.
    /// </summary>
    public static IEnumerable<DomainId> GetOffices(ElmVersion version)
    {
      yield return DomainId.Tax;

      if (version < ElmVersion.V5)
      {
        yield return DomainId.Statistic;
      }
    }

    /// <summary>
    /// For V5 this gives nine institutions plus Tax, ten in all; for versions below V5 it gives
    /// seven institutions plus Tax and Statistic, nine in all.
    /// </summary>
    public static IEnumerable<DomainId> GetAll(ElmVersion version)
    {
      return DomainId.GetInstitutions(version).Concat(DomainId.GetOffices(version));
    }

    public string Name => this.Kind.ToString();

    public string ShortName => RTag.Name<SdTag>(this.Kind).LocalName;

    public IEnumerable<string> Names
    {
      get
      {
        return RTag.Names<SdTag>(this.Kind).Select(x => x.LocalName).Distinct();
      }
    }

    public bool IsInsurance
    {
      get
      {
        return DomainId.Insurances.Contains(this);
      }
    }

    public bool IsInstitution(ElmVersion version)
    {
      return DomainId.GetInstitutions(version).Contains(this);
    }

    public bool IsOffice(ElmVersion version)
    {
      return DomainId.GetOffices(version).Contains(this);
    }

    /// <summary>
    /// Orders by the SdTag's underlying value; a null other sorts first, so this returns 1.
    /// </summary>
    public int CompareTo(DomainId other)
    {
      return other != null ? Comparer<SdTag>.Default.Compare(Kind, other.Kind) : 1;
    }

    public override string ToString() => Name;
  }
}
