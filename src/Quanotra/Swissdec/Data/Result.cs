using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>Result</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.SwissdecData" />
  public class Result : SwissdecData
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Result" /> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public Result(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Version-aware overload; the version is handed on to the Credentials wrapper.
    /// </summary>
    public Result(XElement element, ElmVersion version)
      : base(element, version)
    {
    }

    /// <summary>
    /// Gets the credentials.
    /// </summary>
    /// <value>
    /// The credentials.
    /// </value>
    public Credentials Credentials
    {
      get
      {
        var element = this.Element(SdcTag.Credentials);
        // Null when the credentials child is absent, which CreateIdentification then reports as no
        // office identification.
        return element == null ? null : new Credentials(element, this.Version);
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
      get
      {
        yield return SdcTag.Result;
      }
    }
  }
}
