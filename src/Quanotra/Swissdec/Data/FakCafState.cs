/*
 * Wraps one FakCaf receiver-state element, as JobState builds them from its children; the class
 * only fixes DomainId to FakCaf and accepts SdcTag.FakCaf as root, leaving the rest to
 * InsuranceState and its bases.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{

  /// <summary>
  /// Represents the &lt;FakAssFakResponseStatusEnumType&gt; element.
  /// </summary>
  public sealed class FakCafState : InsuranceState
  {
    public FakCafState(XElement element) : base(element)
    {

    }

    public FakCafState(XElement element, ElmVersion version) : base(element, version)
    {

    }

    #region properties

    public override DomainId DomainId
    {
      get
      {
        return DomainId.FakCaf;
      }
    }

    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.FakCaf;
      }
    }

    #endregion properties

  }

}
