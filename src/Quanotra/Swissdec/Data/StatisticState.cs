using DomainId = Quanotra.Swissdec.DomainId;


using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>StatisticState</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.OfficeState" />
  public sealed class StatisticState : OfficeState
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="StatisticState" /> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public StatisticState(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Version-aware overload; the version reaches the status and success readers through the base
    /// class.
    /// </summary>
    public StatisticState(XElement element, ElmVersion version)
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
        // Combined with the empty ReferenceName, every statistics state shares one ReferenceId.
        return DomainId.Statistic;
      }
    }

    #endregion Public properties

    #region Protected methods

    /// <summary>
    /// The unique name used to reference an instance of this.
    /// </summary>
    protected override string ReferenceName
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// Root tags this wrapper accepts for its element.
    /// </summary>
    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.Statistic;
      }
    }

    #endregion Protected methods
  }
}
