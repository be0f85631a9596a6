using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>PlausibilityState</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.SwissdecData"/>
  public class PlausibilityState : SwissdecData
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PlausibilityState"/> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public PlausibilityState(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Version-aware overload; the version is handed on to the wrapped notifications.
    /// </summary>
    public PlausibilityState(XElement element, ElmVersion version)
      : base(element, version)
    {
    }

    /// <summary>
    /// Gets or sets a value indicating whether to [validity plausibility checking].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [validity plausibility checking]; otherwise, <c>false</c>.
    /// </value>
    public bool ValidityPlausibilityChecking
    {
      get
      {
        // Presence alone signals the flag; the element's content is not read.
        return this.Element(SdcTag.ValidityPlausibilityChecking) != null;
      }
      set
      {
        // Adds or removes the element so that presence stays the single source of the flag.
        this.ToggleElement(SdcTag.ValidityPlausibilityChecking, value);
      }
    }

    /// <summary>
    /// Gets the plausible.
    /// </summary>
    /// <value>
    /// The plausible.
    /// </value>
    public PlausibleNotifications Plausible
    {
      get
      {
        var element = this.Element(SdcTag.Plausible);
        // Null when the reply holds no plausible block.
        return element == null ? null : new PlausibleNotifications(element, this.Version);
      }
    }

    /// <summary>
    /// Gets the ordered SDC tags.
    /// </summary>
    /// <value>
    /// The ordered SDC tags.
    /// </value>
    protected override IEnumerable<SdcTag> OrderedSdcTags
    {
      // Order in which child tags are expected; keep it in step with the schema when adding
      // children.
      get
      {
        yield return SdcTag.ValidityPlausibilityChecking;
        yield return SdcTag.Plausible;
      }
    }

    /// <summary>
    /// Gets the allowed SDC root tags.
    /// </summary>
    /// <value>
    /// The allowed SDC root tags.
    /// </value>
    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      // Root tags this wrapper accepts for its element.
      get
      {
        yield return SdcTag.PlausibilityState;
      }
    }
  }
}
