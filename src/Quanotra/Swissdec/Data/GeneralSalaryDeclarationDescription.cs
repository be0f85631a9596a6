/*
 * Reads the general description of a salary declaration: its creation date, accounting year,
 * contact person and comment. Each value comes from a child element, and the nested types are
 * wrapped with this object's Version.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Represents the &lt;sd-c:GlobaleLohnmeldungSpezifikation&gt; element.
  /// </summary>
  public class GeneralSalaryDeclarationDescription : SwissdecData
  {

    public GeneralSalaryDeclarationDescription(XElement element) : base(element)
    {

    }

    public GeneralSalaryDeclarationDescription(XElement element, ElmVersion version) : base(element, version)
    {

    }

    public DateTime CreationDate
    {
      get
      {
        // The explicit XElement-to-DateTime conversion throws when the element is missing or its
        // text is not a valid XML date.
        return (DateTime)Element(SdTag.CreationDate);
      }
      set
      {
        this.SetValue(SdTag.CreationDate, value);
      }
    }

    /// <summary>
    /// Builds a Year period from the element's integer text; a missing element makes the int
    /// conversion throw.
    /// </summary>
    public AccountingPeriod AccountingPeriod => new AccountingPeriod.Year((int)Element(SdTag.AccountingPeriod));

    public ContactPerson ContactPerson
    {
      get
      {
        XElement e = Element(SdTag.ContactPerson);
        if (e != null)
        {
          return new ContactPerson(e, Version);
        }
        else
        {
          return null;
        }
      }
    }

    public Notifications Comment
    {
      get
      {
        XElement e = Element(SdTag.Comment);
        if (e != null)
        {
          // Returns the SdNotifications subtype through the Notifications type.
          return new SdNotifications(e, Version);
        }
        else
        {
          return null;
        }
      }
    }

    #region properties
    protected override IEnumerable<SdTag> AllowedSdRootTags
    {
      get
      {
        yield return SdTag.GeneralSalaryDeclarationDescription;
      }
    }

    #endregion properties
  }

}
