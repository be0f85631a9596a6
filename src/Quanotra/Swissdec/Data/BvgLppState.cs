/*
 * Wraps one BvgLpp receiver-state element, as JobState builds them from its children; the class
 * only fixes DomainId to BvgLpp and accepts SdcTag.BvgLpp as root, leaving the rest to
 * InsuranceState and its bases.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{

  /// <summary>
  /// Represents the &lt;BvgLppMeldungResponseStatusEnumType&gt; element.
  /// </summary>
  public sealed class BvgLppState : InsuranceState
  {
    public BvgLppState(XElement element) : base(element)
    {

    }

    public BvgLppState(XElement element, ElmVersion version) : base(element, version)
    {

    }

    #region properties

    public override DomainId DomainId
    {
      get
      {
        return DomainId.BvgLpp;
      }
    }

    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.BvgLpp;
      }
    }

    #endregion properties

  }

}
