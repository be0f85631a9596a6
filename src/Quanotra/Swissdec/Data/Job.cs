/*
 * Wraps a job element and gives access to its addressees and its end-user notification. Each is
 * wrapped on request with this job's Version, or is null when its child element is missing.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{

  /// <summary>
  /// Represents the &lt;sd-c:Job&gt; element.
  /// </summary>
  public class Job : SwissdecData
  {

    public Job(XElement element) : base(element)
    {

    }

    public Job(XElement element, ElmVersion version) : base(element, version)
    {

    }

    public Addressees Addressees
    {
      get
      {
        XElement e = Element(SdcTag.Addressees);
        if (e != null)
        {
          // Passing Version on keeps the V4-only TaxAtSource handling of Addressees in step with
          // the version this job was read with.
          return new Addressees(e, Version);
        }
        else
        {
          return null;
        }
      }
    }

    public UserNotification EndUserNotification
    {
      get
      {
        XElement e = Element(SdcTag.EndUserNotification);
        if (e != null)
        {
          return new UserNotification(e, Version);
        }
        else
        {
          return null;
        }
      }
    }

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
        yield return SdcTag.Job;
      }
    }

    #endregion properties

  }

}
