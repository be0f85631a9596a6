
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>TaxQuittance</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.SwissdecData" />
  /// <seealso cref="Quanotra.Swissdec.ITaxQuittance" />
  public class TaxQuittance : SwissdecData, ITaxQuittance
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TaxQuittance" /> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public TaxQuittance(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Version-aware overload used when reading the receipt of a known ELM version.
    /// </summary>
    public TaxQuittance(XElement element, ElmVersion version)
      : base(element, version)
    {
    }

    #region ITaxQuittance Members

    /// <summary>
    /// Gets the num best
    /// Anzahl Uebertragene Lohnausweise.
    /// </summary>
    /// <value>
    /// The num best.
    /// </value>
    public int NumberOfTaxAnnuityTags
    {
      // The explicit XElement-to-int conversion throws ArgumentNullException if the child is
      // missing and FormatException if its text is not an integer.
      get { return (int)this.Element(SdcTag.NumberOfTaxAnnuityTags); }
    }

    /// <summary>
    /// Gets the num rtax
    /// Anzahl von empfangenen Quellensteuerbescheinigungen.
    /// </summary>
    /// <value>
    /// The num rtax.
    /// </value>
    public int NumberOfTaxSalaryTags
    {
      // Same conversion rules: a missing child or non-integer text throws instead of returning
      // zero.
      get { return (int)this.Element(SdcTag.NumberOfTaxSalaryTags); }
    }

    /// <summary>
    /// Gets the allowed SDC root tags.
    /// </summary>
    /// <value>
    /// The allowed SDC root tags.
    /// </value>
    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.ProcessFinished;
      }
    }

    #endregion ITaxQuittance Members
  }
}
