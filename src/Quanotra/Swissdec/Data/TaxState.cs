using Alririo.Xml;

using DomainId = Quanotra.Swissdec.DomainId;


using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// <c>TaxState</c> class.
  /// </summary>
  public class TaxState : OfficeState
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TaxState" /> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public TaxState(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Version-aware overload used when reading replies of a known ELM version.
    /// </summary>
    public TaxState(XElement element, ElmVersion version)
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
        return DomainId.Tax;
      }
    }

    /// <summary>
    /// canton
    /// </summary>
    /// <value>
    /// The canton.
    /// </value>
    public Canton Canton
    {
      get
      {
        // Enum.Parse throws on a missing attribute (null) or on a name not defined in Canton, and
        // matches case-sensitively.
        var value = (string)this.Attribute(SdAttribute.Canton);
        return (Canton)Enum.Parse(typeof(Canton), value);
      }
    }

    #endregion Public properties

    #region Protected methods

    /// <summary>
    /// The unique name used to reference an instance of this.
    /// </summary>
    protected override string ReferenceName
    {
      // The raw canton attribute keys the reference, so each canton is a distinct receiver within
      // the Tax domain.
      get { return (string)this.Attribute(SdAttribute.Canton); }
    }

    /// <summary>
    /// Root tags this wrapper accepts for its element.
    /// </summary>
    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.Tax;
      }
    }

    #endregion Protected methods
  }
}
