using DomainId = Quanotra.Swissdec.DomainId;


using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>UvgLaaState</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.InsuranceState" />
  public sealed class UvgLaaState : InsuranceState
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="UvgLaaState" /> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public UvgLaaState(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Version-aware overload used when reading replies of a known ELM version.
    /// </summary>
    public UvgLaaState(XElement element, ElmVersion version)
      : base(element, version)
    {
    }

    #region Public properties

    /// <summary>
    /// Gets the domain id.
    /// </summary>
    /// <value>
    /// The domain id.
    /// </value>
    public override DomainId DomainId
    {
      get
      {
        // Selects the UvgLaaIdentification branch when identifications are created.
        return DomainId.UvgLaa;
      }
    }

    #endregion Public properties

    #region Protected methods

    /// <summary>
    /// Root tags this wrapper accepts for its element.
    /// </summary>
    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.UvgLaa;
      }
    }

    #endregion Protected methods
  }
}
