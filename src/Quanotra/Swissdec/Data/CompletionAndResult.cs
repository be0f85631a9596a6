using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>CompletionAndResult</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.SwissdecData" />
  public class CompletionAndResult : Result
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CompletionAndResult" /> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public CompletionAndResult(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// The version is handed on to the AccessInfo built from the completion child.
    /// </summary>
    public CompletionAndResult(XElement element, ElmVersion version)
      : base(element, version)
    {
    }

    #region Public properties

    /// <summary>
    /// Gets the completion.
    /// </summary>
    /// <value>
    /// The completion.
    /// </value>
    public AccessInfo Completion
    {
      // Inherits Credentials from Result, so one element of this kind provides both login and
      // credential data.
      get
      {
        var element = this.Element(SdcTag.Completion);
        return element == null ? null : new AccessInfo(element, this.Version);
      }
    }

    #endregion Public properties

    #region Protected methods

    /// <summary>
    /// Gets the allowed SDC root tags.
    /// </summary>
    /// <value>
    /// The allowed SDC root tags.
    /// </value>
    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      // Replaces the Result root tag, so this wrapper accepts only the combined element.
      get
      {
        yield return SdcTag.CompletionAndResult;
      }
    }

    #endregion Protected methods
  }
}
