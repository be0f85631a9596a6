/*
 * Wraps one AhvAvs receiver-state element, as JobState builds them from its children; the class
 * only fixes DomainId to AhvAvs and accepts SdcTag.AhvAvs as root, leaving the rest to
 * InsuranceState and its bases.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{

  /// <summary>
  /// Represents the &lt;AhvAvsAnmeldungResponseStatusEnumType&gt; element.
  /// </summary>
  public sealed class AhvAvsState : InsuranceState
  {
    public AhvAvsState(XElement element) : base(element)
    {

    }

    public AhvAvsState(XElement element, ElmVersion version) : base(element, version)
    {

    }

    #region properties

    public override DomainId DomainId
    {
      get
      {
        return DomainId.AhvAvs;
      }
    }

    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.AhvAvs;
      }
    }

    #endregion properties

  }

}
