/*
 * Wraps the end-user notification of a job and reads its name, e-mail address and phone number as
 * plain strings.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{

  /// <summary>
  /// Represents the &lt;sd-c:EndbenutzerAvisierungJob&gt; element.
  /// </summary>
  public class UserNotification : SwissdecData
  {

    public UserNotification(XElement element) : base(element)
    {

    }

    public UserNotification(XElement element, ElmVersion version) : base(element, version)
    {

    }

    /// <summary>
    /// Converting a missing element to string gives null, so each of these three properties is null
    /// when its child is absent.
    /// </summary>
    public string Name => (string)Element(SdcTag.Name);

    public string EmailAddress => (string)Element(SdcTag.EmailAddress);

    public string PhoneNumber => (string)Element(SdcTag.PhoneNumber);

    #region SwissdecData Members

    public override void AssertValid()
    {
    }

    #endregion SwissdecData Members

    #region properties

    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.EndUserNotification;
      }
    }

    #endregion properties

  }

}
