/*
 * Wraps a salary declaration root element and gives its company, its general description and its
 * schema version attribute. Nested parts are wrapped with this object's Version and are null when
 * their child element is missing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{

  /// <summary>
  /// Represents the &lt;sd-c:LohnmeldungRootElement&gt; element. Note that
  /// this is specific to SDC category mutations. Data within the other category sdcs
  /// uses the normal root data structure.
  /// </summary>
  public class SalaryDeclaration : SwissdecData
  {

    public SalaryDeclaration(XElement element) : base(element)
    {

    }

    public SalaryDeclaration(XElement element, ElmVersion version) : base(element, version)
    {

    }

    public Company Company
    {
      get
      {
        XElement e = Element(SdTag.Company);
        if (e != null)
        {
          // Version is passed on so that the company is read under the same version as this
          // declaration.
          return new Company(e, Version);
        }
        else
        {
          return null;
        }
      }
    }

    public GeneralSalaryDeclarationDescription GeneralSalaryDeclarationDescription
    {
      get
      {
        XElement e = Element(SdTag.GeneralSalaryDeclarationDescription);
        if (e != null)
        {
          return new GeneralSalaryDeclarationDescription(e, Version);
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Reads the attribute as a nullable decimal, so a missing attribute gives null while a
    /// non-numeric value makes the conversion throw.
    /// </summary>
    public decimal? SchemaVersion => (decimal?)Attribute(SdAttribute.SchemaVersion);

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
        yield return SdcTag.SalaryDeclaration;
      }
    }

    #endregion properties

  }

}
