/*
 * Wraps a contact person element without members of its own; it only restricts the root to
 * SdTag.ContactPerson, taken from SdTag rather than SdcTag.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{

  /// <summary>
  /// Represents the &lt;sd-c:ContactPerson&gt; element.
  /// </summary>
  public class ContactPerson : SwissdecData
  {

    public ContactPerson(XElement element) : base(element)
    {

    }

    public ContactPerson(XElement element, ElmVersion version) : base(element, version)
    {

    }

    #region properties

    protected override IEnumerable<SdTag> AllowedSdRootTags
    {
      get
      {
        yield return SdTag.ContactPerson;
      }
    }

    #endregion properties

  }

}
