/*
 * Wraps one KtgAmc receiver-state element, as JobState builds them from its children; the class
 * only fixes DomainId to KtgAmc and accepts SdcTag.KtgAmc as root, leaving the rest to
 * InsuranceState and its bases.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{

  /// <summary>
  /// Represents the &lt;KtgAmcMeldungResponseStatusEnumType&gt; element.
  /// </summary>
  public sealed class KtgAmcState : InsuranceState
  {
    public KtgAmcState(XElement element) : base(element)
    {

    }

    public KtgAmcState(XElement element, ElmVersion version) : base(element, version)
    {

    }

    #region properties

    public override DomainId DomainId
    {
      get
      {
        return DomainId.KtgAmc;
      }
    }

    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.KtgAmc;
      }
    }

    #endregion properties

  }

}
